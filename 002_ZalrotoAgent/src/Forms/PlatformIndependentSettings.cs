/*
 * Reads and writes agent settings kept in a session JSON document, which is fetched with
 * ZalrotoAgentApi.QuerySessionJson and written back with UpdateSessionJson. The session is parsed
 * into a dictionary, and its "Capture" and "WebRTC" entries are themselves JSON strings that are
 * parsed into their own dictionaries. Every Update method re-reads the session, changes one key,
 * re-serializes any nested document into its string slot and writes the whole session back. Saved
 * frame entries under Capture are matched by a "VD-{n}" index and returned as an immutable
 * SavedFrameInfo.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using Zalroto.Common.Interop;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zalroto.Agent.Forms
{
  internal static class PlatformIndependentSettings
  {
    #region Types and Constants

    #region Nested

    /// <summary>
    /// Immutable snapshot of one saved frame entry; Position and Resolution build a new Point or
    /// Size from the stored values on every read.
    /// </summary>
    public class SavedFrameInfo
    {
      public SavedFrameInfo(string index, int x, int y, int width, int height, double refreshRate)
      {
        Index = index;
        X = x;
        Y = y;
        Width = width;
        Height = height;
        RefreshRate = refreshRate;
      }

      public string Index { get; }

      public int X { get; }

      public int Y { get; }

      public int Width { get; }

      public int Height { get; }

      public double RefreshRate { get; }

      public Point Position => new Point(X, Y);

      public Size Resolution => new Size(Width, Height);
    }

    #endregion

    #region Private Constants

    private const string CaptureKeyEnableAppFrames = "EnableAppFrames";
    private const string CaptureKeySavedFrames = "SavedFrames";
    private const string SavedFramesKeyIndex = "Index";
    private const string SessionKeyCapture = "Capture";
    private const string SessionKeyEnableAudio = "EnableAudio";
    private const string SessionKeyWebRtc = "WebRTC";
    private const string WebRtcKeyEnableRemoteConnection = "EnableRemoteConnection";

    #endregion

    #endregion

    #region API

    #region Public

    /// <summary>
    /// The audio flag sits directly in the session dictionary; only a stored bool true reads as
    /// true, and a missing key or any other type reads as false.
    /// </summary>
    public static bool QueryEnableAudio()
    {
      Trace.WriteLine(nameof(QueryEnableAudio), "VERBOSE");

      return QuerySessionDictionary().TryGetValue(SessionKeyEnableAudio, out var value) && value is bool b && b;
    }

    public static void UpdateEnableAudio(bool enable)
    {
      Trace.WriteLine($"{nameof(UpdateEnableAudio)}({nameof(enable)}: {enable})", "VERBOSE");

      var sessionDictionary = QuerySessionDictionary();
      sessionDictionary[SessionKeyEnableAudio] = enable;
      UpdateSessionDictionary(sessionDictionary);
    }

    /// <summary>
    /// The flag is kept as the string "1" or "0" in the WebRTC sub-document; anything but the exact
    /// string "1", including a missing key, reads as false.
    /// </summary>
    public static bool QueryEnableRemoteConnection()
    {
      Trace.WriteLine(nameof(QueryEnableRemoteConnection), "VERBOSE");

      return QueryWebRtcDictionary().TryGetValue(WebRtcKeyEnableRemoteConnection, out var value) && value is string s && s == "1";
    }

    public static void UpdateEnableRemoteConnection(bool enable)
    {
      Trace.WriteLine($"{nameof(UpdateEnableRemoteConnection)}({nameof(enable)}: {enable})", "VERBOSE");

      var webRtcDictionary = QueryWebRtcDictionary();
      webRtcDictionary[WebRtcKeyEnableRemoteConnection] = enable ? "1" : "0";
      UpdateWebRtcDictionary(webRtcDictionary);
    }

    /// <summary>
    /// Json.NET hands back JSON integers in an object-typed dictionary as long, so both int and
    /// long 1 are accepted; any other value or a missing key reads as false.
    /// </summary>
    public static bool QueryEnableRememberResolutions()
    {
      Trace.WriteLine(nameof(QueryEnableRememberResolutions), "VERBOSE");

      return QueryCaptureDictionary().TryGetValue(CaptureKeyEnableAppFrames, out var value) && ((value is int i && i == 1) || (value is long l && l == 1));
    }

    public static void UpdateEnableRememberResolutions(bool enable)
    {
      Trace.WriteLine($"{nameof(UpdateEnableRememberResolutions)}({nameof(enable)}: {enable})", "VERBOSE");

      var captureDictionary = QueryCaptureDictionary();
      // Stored as the number 1 or 0, not as a bool or string, which matches the numeric check in
      // QueryEnableRememberResolutions.
      captureDictionary[CaptureKeyEnableAppFrames] = enable ? 1 : 0;
      UpdateCaptureDictionary(captureDictionary);
    }

    /// <summary>
    /// Scans Capture.SavedFrames for the first entry whose string Index equals "VD-{vdIndex}", so
    /// vdIndex 2 matches "VD-2". Returns null if the array is absent, no entry matches, or the
    /// matching entry lacks X, Y, Width or Height.
    /// </summary>
    public static SavedFrameInfo QuerySavedFrameInfo(int vdIndex)
    {
      Trace.WriteLine($"{nameof(QuerySavedFrameInfo)}({nameof(vdIndex)}: {vdIndex})", "VERBOSE");

      // Nested arrays inside an object-typed dictionary come back from Json.NET as JArray, so any
      // other shape counts as no saved frames.
      if (!(QueryCaptureDictionary().TryGetValue(CaptureKeySavedFrames, out var savedFramesValue) && savedFramesValue is JArray savedFrames))
      {
        Trace.WriteLine("...SavedFrames is missing/empty", "VERBOSE");
        return null;
      }

      foreach (var savedFrameToken in savedFrames)
      {
        // The cast expects every element to be a JSON object; an element of another type throws
        // InvalidCastException here.
        var savedFrame = (JObject) savedFrameToken;
        // Entries with no Index, or a non-string Index, are skipped instead of failing the lookup.
        if (!(savedFrame[SavedFramesKeyIndex] is { } indexToken && indexToken.Type == JTokenType.String))
        {
          continue;
        }

        if (indexToken.ToString() != $"VD-{vdIndex}")
        {
          continue;
        }

        var index = indexToken.ToString();

        // x
        var x = GetInt(savedFrame, "X", null);
        if (!x.HasValue)
        {
          Trace.WriteLine($"{index} missing required property 'X'", "ERROR");
          // A missing required value ends the whole lookup with null; later entries with the same
          // index are never tried.
          return null;
        }

        // y
        var y = GetInt(savedFrame, "Y", null);
        if (!y.HasValue)
        {
          Trace.WriteLine($"{index} missing required property 'Y'", "ERROR");
          return null;
        }

        // Width
        var width = GetInt(savedFrame, "Width", null);
        if (!width.HasValue)
        {
          Trace.WriteLine($"{index} missing required property 'Width'", "ERROR");
          return null;
        }

        // Height
        var height = GetInt(savedFrame, "Height", null);
        if (!height.HasValue)
        {
          Trace.WriteLine($"{index} missing required property 'Height'", "ERROR");
          return null;
        }

        // RefreshRate
        var refreshRate = GetDouble(savedFrame, "RefreshRate", 60.0);

        // refreshRate always has a value here, because 60.0 is passed as the default.
        return new SavedFrameInfo(index, x.Value, y.Value, width.Value, height.Value, refreshRate.Value);
      }

      return null;
    }

    #endregion

    #region Private

    /// <summary>
    /// A missing key returns the default without logging. A wrong type or a string that cannot be
    /// parsed logs a warning and also returns the default.
    /// </summary>
    private static double? GetDouble(JObject jObject, string key, double? defaultValue)
    {
      // Verify our key is present
      var value = jObject[key];
      if (value == null)
      {
        return defaultValue;
      }

      // Check for correct type
      switch (value.Type)
      {
        case JTokenType.Float:
          return (double) value;
        case JTokenType.String:
          var str = value.ToString();
          // The parses run in order: current culture, then invariant, then the string with its
          // separator swapped either way. For "59.94" under a culture whose decimal separator is a
          // comma, the first parse fails and the invariant parse yields 59.94.
          if (double.TryParse(str, NumberStyles.Float, CultureInfo.CurrentCulture, out var parsed) ||
              double.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out parsed) ||
              double.TryParse(str.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out parsed) ||
              double.TryParse(str.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."), out parsed))
          {
            return parsed;
          }

          Trace.WriteLine($"'{key}' property has unparseable value: {str}", "WARNING");
          break;
        // An integer token such as 60 lands here, so the default is returned even though the
        // number is valid.
        default:
          Trace.WriteLine($"'{key}' property has unexpected type - Expected: Float or String, Actual: {value.Type}", "WARNING");
          break;
      }

      // Return default
      return defaultValue;
    }

    /// <summary>
    /// Integer tokens are converted directly, and strings are parsed with int.TryParse under the
    /// current culture. As with GetDouble, a missing key returns the default without logging.
    /// </summary>
    private static int? GetInt(JObject jObject, string key, int? defaultValue)
    {
      // Verify our key is present
      var value = jObject[key];
      if (value == null)
      {
        return defaultValue;
      }

      // Check for correct type
      switch (value.Type)
      {
        case JTokenType.Integer:
          return (int) value;
        case JTokenType.String:
          if (int.TryParse(value.ToString(), out var parsed))
          {
            return parsed;
          }

          Trace.WriteLine($"'{key}' property has unparseable value: {value}", "WARNING");
          break;
        default:
          Trace.WriteLine($"'{key}' property has unexpected type - Expected: Integer or String, Actual: {value.Type}", "WARNING");
          break;
      }

      // Return default
      return defaultValue;
    }

    /// <summary>
    /// Capture is stored in the session as a JSON string. When the key is absent or its value is
    /// not a string, an empty dictionary comes back, so a later update creates the entry.
    /// </summary>
    private static Dictionary<string, object> QueryCaptureDictionary()
    {
      var captureString = QuerySessionDictionary().TryGetValue(SessionKeyCapture, out var capture) ? capture as string : null;
      return captureString == null ? new Dictionary<string, object>() : JsonConvert.DeserializeObject<Dictionary<string, object>>(captureString);
    }

    /// <summary>
    /// Re-reads the session before replacing only the Capture entry, so other session keys are kept
    /// as they are at write time.
    /// </summary>
    private static void UpdateCaptureDictionary(Dictionary<string, object> captureDictionary)
    {
      if (captureDictionary == null)
      {
        throw new ArgumentNullException(nameof(captureDictionary));
      }

      var sessionDictionary = QuerySessionDictionary();
      sessionDictionary[SessionKeyCapture] = JsonConvert.SerializeObject(captureDictionary);
      UpdateSessionDictionary(sessionDictionary);
    }

    /// <summary>
    /// Nothing is cached: every query parses a fresh copy of the session, so callers always see the
    /// current stored state.
    /// </summary>
    private static Dictionary<string, object> QuerySessionDictionary() => JsonConvert.DeserializeObject<Dictionary<string, object>>(ZalrotoAgentApi.QuerySessionJson(true));

    private static void UpdateSessionDictionary(Dictionary<string, object> sessionDictionary)
    {
      if (sessionDictionary == null)
      {
        throw new ArgumentNullException(nameof(sessionDictionary));
      }

      ZalrotoAgentApi.UpdateSessionJson(JsonConvert.SerializeObject(sessionDictionary));
    }

    /// <summary>
    /// Mirrors QueryCaptureDictionary for the WebRTC entry, which is likewise a nested JSON string
    /// that reads as empty when absent.
    /// </summary>
    private static Dictionary<string, object> QueryWebRtcDictionary()
    {
      var webRtcString = QuerySessionDictionary().TryGetValue(SessionKeyWebRtc, out var webRtc) ? webRtc as string : null;
      return webRtcString == null ? new Dictionary<string, object>() : JsonConvert.DeserializeObject<Dictionary<string, object>>(webRtcString);
    }

    private static void UpdateWebRtcDictionary(Dictionary<string, object> webRtcDictionary)
    {
      if (webRtcDictionary == null)
      {
        throw new ArgumentNullException(nameof(webRtcDictionary));
      }

      var sessionDictionary = QuerySessionDictionary();
      // The WebRTC dictionary is written back as a serialized string, not as a nested object,
      // which keeps the shape that QueryWebRtcDictionary expects.
      sessionDictionary[SessionKeyWebRtc] = JsonConvert.SerializeObject(webRtcDictionary);
      UpdateSessionDictionary(sessionDictionary);
    }

    #endregion

    #endregion
  }
}
