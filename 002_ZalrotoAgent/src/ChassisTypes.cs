/*
 * Translates a numeric chassis type code into a readable name and keeps a small set of codes
 * treated as non-tower; both members are static and hold no state.
 */
using System.Collections.Generic;

namespace Zalroto.Agent
{
  internal static class ChassisTypes
  {
    /// <summary>
    /// Codes 1 to 24 each map to a fixed name; 0 and anything above 24 fall to the default branch
    /// and come back as "Unknown", the same text that code 2 returns.
    /// </summary>
    internal static string ChassisTypeToString(uint type)
    {
      switch (type)
      {
        case 1:
          return "Other";
        case 2:
          return "Unknown";
        case 3:
          return "Desktop";
        case 4:
          return "Low Profile Desktop";
        case 5:
          return "Pizza Box";
        case 6:
          return "Mini Tower";
        case 7:
          return "Tower";
        case 8:
          return "Portable";
        case 9:
          return "Laptop";
        case 10:
          return "Notebook";
        case 11:
          return "Handheld";
        case 12:
          return "Docking Station";
        case 13:
          return "All-in-One";
        case 14:
          return "Sub-Notebook";
        case 15:
          return "Space Saving";
        case 16:
          return "Lunch Box";
        case 17:
          return "Main System Chassis";
        case 18:
          return "Expansion Chassis";
        case 19:
          return "Sub-Chassis";
        case 20:
          return "Bus Expansion Chassis";
        case 21:
          return "Peripheral Chassis";
        case 22:
          return "Storage Chassis";
        case 23:
          return "Rack Mount Chassis";
        case 24:
          return "Sealed-case PC";
        default:
          return "Unknown";
      }
    }

    /// <summary>
    /// Passed through ChassisTypeToString these codes read Portable, Laptop, Notebook and Handheld;
    /// the list holds ushort, so a uint code has to be cast before Contains will accept it.
    /// </summary>
    internal static readonly List<ushort> NonTowerChassisTypes = new List<ushort> { 8, 9, 10, 11 };
  }
}
