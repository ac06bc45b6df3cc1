/*
 * Keeps the agent's current licensed feature set and announces changes to it. UpdateFeatures
 * parses a JSON object into a new LicensedFeatures and drops it if parsing failed or if it equals
 * the current set. Otherwise it swaps the new set in and then walks the fields in a fixed order,
 * logging and raising one event for each field whose value differs. Keys missing from the JSON
 * keep the property initializer defaults, so a partial document resets unspecified features to
 * their defaults rather than keeping the previous values. Boolean events carry only the new value,
 * while integer and resolution events carry both old and new.
 */
using Zalroto.Common.Extensions;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Zalroto.Agent
{
  /// <summary>
  /// Features changes only through UpdateFeatures, and every handler runs synchronously on the
  /// calling thread before UpdateFeatures returns.
  /// </summary>
  public sealed class FeaturesManager
  {
    /// <summary>
    /// Each event fires at most once per UpdateFeatures call, and only when its field changed; a
    /// subscriber added later gets no replay of the current value and has to read Features to learn
    /// it.
    /// </summary>
    public event EventHandler<BoolChangedArgs> AvatarEnabledChanged;
    public event EventHandler<BoolChangedArgs> ClickOnMonitorsChanged;
    public event EventHandler<BoolChangedArgs> ConnectAgentChanged;
    public event EventHandler<BoolChangedArgs> CanStreamAudioChanged;
    public event EventHandler<IntChangedArgs> HostMaxUserCountChanged;
    public event EventHandler<BoolChangedArgs> CanInviteUsersChanged;
    public event EventHandler<BoolChangedArgs> CanJoinUsersChanged;
    public event EventHandler<BoolChangedArgs> LinuxAgentChanged;
    public event EventHandler<BoolChangedArgs> ModeratedRoomsChanged;
    public event EventHandler<BoolChangedArgs> CanMoveMonitorsChanged;
    public event EventHandler<BoolChangedArgs> OfflineModeChanged;
    public event EventHandler<IntChangedArgs> MaxPhysicalMonitorsChanged;
    public event EventHandler<BoolChangedArgs> PremiumEnvironmentsChanged;
    public event EventHandler<BoolChangedArgs> RemoteCollaborationChanged;
    public event EventHandler<BoolChangedArgs> CanResizeMonitorsChanged;
    public event EventHandler<AuthResChangedArgs> AuthorizedResolutionsChanged;
    public event EventHandler<BoolChangedArgs> SeeKeyboardKeysChanged;
    public event EventHandler<BoolChangedArgs> SharedScreenPositioningChanged;
    public event EventHandler<BoolChangedArgs> CanShareScreenChanged;
    public event EventHandler<IntChangedArgs> MaxVirtualMonitorsChanged;
    public event EventHandler<BoolChangedArgs> VirtualPortraitMonitorsChanged;
    public event EventHandler<BoolChangedArgs> WebCamChanged;

    /// <summary>
    /// Replaced as a whole object rather than edited in place, since every LicensedFeatures setter
    /// is private; a reference taken earlier keeps showing the old values.
    /// </summary>
    public LicensedFeatures Features { get; private set; }

    public FeaturesManager()
    {
      // Features holds the defaults before any update, so the first UpdateFeatures compares
      // against them; for example a document containing only "webcam": false raises just
      // WebCamChanged.
      Features = new LicensedFeatures();
    }

    /// <summary>
    /// Malformed JSON is logged and ignored; exception types other than JsonReaderException are not
    /// caught here and reach the caller with Features untouched.
    /// </summary>
    public void UpdateFeatures(string featuresJson)
    {
      LicensedFeatures newFeatures = null;
      try
      {
        // A JSON null literal yields null here and is then ignored below in the same way as a
        // parse failure.
        newFeatures = JsonConvert.DeserializeObject<LicensedFeatures>(featuresJson);
      }
      catch (JsonReaderException e)
      {
        // Logs the raw input alongside the exception so the text that failed to parse can be
        // inspected.
        Trace.WriteLine("JsonReaderException in FeaturesManager.UpdateFeatures: " + featuresJson.Surround('"'), "ERROR");
        Trace.WriteLine(e, "ERROR");
        // Breaks into an attached debugger; execution then continues with newFeatures still null,
        // so the method returns without changing anything.
        Debugger.Break();
      }
      // Equals compares every field, so sending the same document twice raises events on the first
      // call at most and returns here on the second.
      if (newFeatures == null || newFeatures.Equals(Features)) return;

      // Features is assigned before any event fires, so a handler reading Features already sees
      // the whole new set, including fields whose events have not fired yet.
      var oldFeatures = Features;
      Features = newFeatures;

      // Each block below compares one field of the old and new sets; the order of the blocks is
      // the order in which handlers are notified when several fields change at once.
      if (oldFeatures.AvatarEnabled != newFeatures.AvatarEnabled)
      {
        Trace.WriteLine($"...AvatarEnabled: {oldFeatures.AvatarEnabled} => {newFeatures.AvatarEnabled}", "VERBOSE");
        AvatarEnabledChanged?.Invoke(this, new BoolChangedArgs(newFeatures.AvatarEnabled));
      }

      if (oldFeatures.ClickOnMonitors != newFeatures.ClickOnMonitors)
      {
        Trace.WriteLine($"...ClickOnMonitors: {oldFeatures.ClickOnMonitors} => {newFeatures.ClickOnMonitors}", "VERBOSE");
        ClickOnMonitorsChanged?.Invoke(this, new BoolChangedArgs(newFeatures.ClickOnMonitors));
      }

      if (oldFeatures.ConnectAgent != newFeatures.ConnectAgent)
      {
        Trace.WriteLine($"...ConnectAgent: {oldFeatures.ConnectAgent} => {newFeatures.ConnectAgent}", "VERBOSE");
        ConnectAgentChanged?.Invoke(this, new BoolChangedArgs(newFeatures.ConnectAgent));
      }

      if (oldFeatures.CanStreamAudio != newFeatures.CanStreamAudio)
      {
        Trace.WriteLine($"...CanStreamAudio: {oldFeatures.CanStreamAudio} => {newFeatures.CanStreamAudio}", "VERBOSE");
        CanStreamAudioChanged?.Invoke(this, new BoolChangedArgs(newFeatures.CanStreamAudio));
      }

      if (oldFeatures.HostMaxUserCount != newFeatures.HostMaxUserCount)
      {
        Trace.WriteLine($"...HostMaxUserCount: {oldFeatures.HostMaxUserCount} => {newFeatures.HostMaxUserCount}", "VERBOSE");
        // Integer limits pass both values so handlers can tell growth from shrinkage; for example
        // HostMaxUserCount going from 1 to 4 delivers OldValue 1 and NewValue 4.
        HostMaxUserCountChanged?.Invoke(this, new IntChangedArgs(oldFeatures.HostMaxUserCount, newFeatures.HostMaxUserCount));
      }

      if (oldFeatures.CanInviteUsers != newFeatures.CanInviteUsers)
      {
        Trace.WriteLine($"...CanInviteUsers: {oldFeatures.CanInviteUsers} => {newFeatures.CanInviteUsers}", "VERBOSE");
        CanInviteUsersChanged?.Invoke(this, new BoolChangedArgs(newFeatures.CanInviteUsers));
      }

      if (oldFeatures.CanJoinUsers != newFeatures.CanJoinUsers)
      {
        Trace.WriteLine($"...CanJoinUsers: {oldFeatures.CanJoinUsers} => {newFeatures.CanJoinUsers}", "VERBOSE");
        CanJoinUsersChanged?.Invoke(this, new BoolChangedArgs(newFeatures.CanJoinUsers));
      }

      if (oldFeatures.LinuxAgent != newFeatures.LinuxAgent)
      {
        Trace.WriteLine($"...LinuxAgent: {oldFeatures.LinuxAgent} => {newFeatures.LinuxAgent}", "VERBOSE");
        LinuxAgentChanged?.Invoke(this, new BoolChangedArgs(newFeatures.LinuxAgent));
      }

      if (oldFeatures.ModeratedRooms != newFeatures.ModeratedRooms)
      {
        Trace.WriteLine($"...ModeratedRooms: {oldFeatures.ModeratedRooms} => {newFeatures.ModeratedRooms}", "VERBOSE");
        ModeratedRoomsChanged?.Invoke(this, new BoolChangedArgs(newFeatures.ModeratedRooms));
      }

      if (oldFeatures.CanMoveMonitors != newFeatures.CanMoveMonitors)
      {
        Trace.WriteLine($"...CanMoveMonitors: {oldFeatures.CanMoveMonitors} => {newFeatures.CanMoveMonitors}", "VERBOSE");
        CanMoveMonitorsChanged?.Invoke(this, new BoolChangedArgs(newFeatures.CanMoveMonitors));
      }

      if (oldFeatures.OfflineMode != newFeatures.OfflineMode)
      {
        Trace.WriteLine($"...OfflineMode: {oldFeatures.OfflineMode} => {newFeatures.OfflineMode}", "VERBOSE");
        OfflineModeChanged?.Invoke(this, new BoolChangedArgs(newFeatures.OfflineMode));
      }

      if (oldFeatures.MaxPhysicalMonitors != newFeatures.MaxPhysicalMonitors)
      {
        Trace.WriteLine($"...MaxPhysicalMonitors: {oldFeatures.MaxPhysicalMonitors} => {newFeatures.MaxPhysicalMonitors}", "VERBOSE");
        MaxPhysicalMonitorsChanged?.Invoke(this, new IntChangedArgs(oldFeatures.MaxPhysicalMonitors, newFeatures.MaxPhysicalMonitors));
      }

      if (oldFeatures.PremiumEnvironments != newFeatures.PremiumEnvironments)
      {
        Trace.WriteLine($"...PremiumEnvironments: {oldFeatures.PremiumEnvironments} => {newFeatures.PremiumEnvironments}", "VERBOSE");
        PremiumEnvironmentsChanged?.Invoke(this, new BoolChangedArgs(newFeatures.PremiumEnvironments));
      }

      if (oldFeatures.RemoteCollab != newFeatures.RemoteCollab)
      {
        Trace.WriteLine($"...RemoteCollab: {oldFeatures.RemoteCollab} => {newFeatures.RemoteCollab}", "VERBOSE");
        RemoteCollaborationChanged?.Invoke(this, new BoolChangedArgs(newFeatures.RemoteCollab));
      }

      if (oldFeatures.CanResizeMonitors != newFeatures.CanResizeMonitors)
      {
        Trace.WriteLine($"...CanResizeMonitors: {oldFeatures.CanResizeMonitors} => {newFeatures.CanResizeMonitors}", "VERBOSE");
        CanResizeMonitorsChanged?.Invoke(this, new BoolChangedArgs(newFeatures.CanResizeMonitors));
      }

      // Arrays are compared by reference here, not by content as in Equals; when neither document
      // supplied resolution-options, both sides hold the shared default array and no event is
      // raised.
      if (oldFeatures.AuthorizedResolutions != newFeatures.AuthorizedResolutions)
      {
        Trace.WriteLine($"...AuthorizedResolutions: {oldFeatures.AuthorizedResolutions} => {newFeatures.AuthorizedResolutions}", "VERBOSE");
        // The event receives the same array objects that the old and new feature sets hold, not
        // copies of them.
        AuthorizedResolutionsChanged?.Invoke(this, new AuthResChangedArgs(oldFeatures.AuthorizedResolutions, newFeatures.AuthorizedResolutions));
      }

      if (oldFeatures.SeeKeyboardKeys != newFeatures.SeeKeyboardKeys)
      {
        Trace.WriteLine($"...SeeKeyboardKeys: {oldFeatures.SeeKeyboardKeys} => {newFeatures.SeeKeyboardKeys}", "VERBOSE");
        SeeKeyboardKeysChanged?.Invoke(this, new BoolChangedArgs(newFeatures.SeeKeyboardKeys));
      }

      if (oldFeatures.SharedScreenPositioning != newFeatures.SharedScreenPositioning)
      {
        Trace.WriteLine($"...SharedScreenPositioning: {oldFeatures.SharedScreenPositioning} => {newFeatures.SharedScreenPositioning}", "VERBOSE");
        SharedScreenPositioningChanged?.Invoke(this, new BoolChangedArgs(newFeatures.SharedScreenPositioning));
      }

      if (oldFeatures.CanShareScreens != newFeatures.CanShareScreens)
      {
        Trace.WriteLine($"...CanShareScreens: {oldFeatures.CanShareScreens} => {newFeatures.CanShareScreens}", "VERBOSE");
        CanShareScreenChanged?.Invoke(this, new BoolChangedArgs(newFeatures.CanShareScreens));
      }

      if (oldFeatures.MaxVirtualMonitors != newFeatures.MaxVirtualMonitors)
      {
        Trace.WriteLine($"...MaxVirtualMonitors: {oldFeatures.MaxVirtualMonitors} => {newFeatures.MaxVirtualMonitors}", "VERBOSE");
        MaxVirtualMonitorsChanged?.Invoke(this, new IntChangedArgs(oldFeatures.MaxVirtualMonitors, newFeatures.MaxVirtualMonitors));
      }

      if (oldFeatures.VirtualPortraitMonitors != newFeatures.VirtualPortraitMonitors)
      {
        Trace.WriteLine($"...VirtualPortraitMonitors: {oldFeatures.VirtualPortraitMonitors} => {newFeatures.VirtualPortraitMonitors}", "VERBOSE");
        VirtualPortraitMonitorsChanged?.Invoke(this, new BoolChangedArgs(newFeatures.VirtualPortraitMonitors));
      }

      if (oldFeatures.WebCam != newFeatures.WebCam)
      {
        Trace.WriteLine($"...WebCam: {oldFeatures.WebCam} => {newFeatures.WebCam}", "VERBOSE");
        WebCamChanged?.Invoke(this, new BoolChangedArgs(newFeatures.WebCam));
      }
    }

    #region LicensedFeatures
    /// <summary>
    /// OptIn limits JSON binding to members marked JsonProperty, so the Default constants and the
    /// shared default array are neither read nor written by the serializer.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class LicensedFeatures : IEquatable<LicensedFeatures>
    {
      /// <summary>
      /// Each initializer runs when the deserializer constructs the object, so a key absent from
      /// the JSON leaves its property at the matching Default constant; the private setters are
      /// still filled because JsonProperty marks them.
      /// </summary>
      [JsonProperty("avatar-enabled")] public bool AvatarEnabled { get; private set; } = DefaultAvatarEnabled;
      [JsonProperty("click-on-monitors")] public bool ClickOnMonitors { get; private set; } = DefaultClickOnMonitors;
      [JsonProperty("connect-agent")] public bool ConnectAgent { get; private set; } = DefaultConnectAgent;
      [JsonProperty("enable-audio")] public bool CanStreamAudio { get; private set; } = DefaultCanStreamAudio;
      [JsonProperty("host-max-user-count")] public int HostMaxUserCount { get; private set; } = DefaultHostMaxUserCount;
      [JsonProperty("invite-users")] public bool CanInviteUsers { get; private set; } = DefaultCanInviteUsers;
      [JsonProperty("join-users")] public bool CanJoinUsers { get; private set; } = DefaultCanJoinUsers;
      [JsonProperty("linux-agent")] public bool LinuxAgent { get; private set; } = DefaultLinuxAgent;
      [JsonProperty("moderated-rooms")] public bool ModeratedRooms { get; private set; } = DefaultModeratedRooms;
      [JsonProperty("move-monitors")] public bool CanMoveMonitors { get; private set; } = DefaultCanMoveMonitors;
      [JsonProperty("offline-mode")] public bool OfflineMode { get; private set; } = DefaultOfflineMode;
      [JsonProperty("physical-monitors")] public int MaxPhysicalMonitors { get; private set; } = DefaultMaxPhysicalMonitors;
      [JsonProperty("premium-environments")] public bool PremiumEnvironments { get; private set; } = DefaultPremiumEnvironments;
      [JsonProperty("remote-collab")] public bool RemoteCollab { get; private set; } = DefaultRemoteCollaboration;
      [JsonProperty("resize-monitors")] public bool CanResizeMonitors { get; private set; } = DefaultCanResizeMonitors;

      /// <summary>
      /// Shared by every instance built without resolution-options; the field is readonly but the
      /// array contents are not, so writing into it would change the default seen by all such
      /// instances.
      /// </summary>
      public static readonly string[] DEFAULT_AUTHORIZED_RESOLUTIONS = new string[] { "1920x1080" };
      string[] authorizedResolutions = DEFAULT_AUTHORIZED_RESOLUTIONS;
      [JsonProperty("resolution-options")] public string[] AuthorizedResolutions
      {
        get => authorizedResolutions;
        // Sorts the incoming array in place with the default string comparer, so the order is
        // lexical, not numeric: ["3840x2160","1280x720","800x600"] becomes
        // ["1280x720","3840x2160","800x600"]; since both sides are sorted, Equals treats lists
        // with the same entries in a different order as equal.
        private set
        {
          authorizedResolutions = value;
          Array.Sort(authorizedResolutions);
        }
      }

      [JsonProperty("see-keyboard-keys")] public bool SeeKeyboardKeys { get; private set; } = DefaultSeeKeyboardKeys;
      [JsonProperty("shared-screen-positioning")] public bool SharedScreenPositioning { get; private set; } = DefaultSharedScreenPositioning;
      [JsonProperty("share-screen")] public bool CanShareScreens { get; private set; } = DefaultCanShareScreens;
      [JsonProperty("virtual-monitors")] public int MaxVirtualMonitors { get; private set; } = DefaultMaxVirtualMonitors;
      [JsonProperty("virtual-portrait-monitors")] public bool VirtualPortraitMonitors { get; private set; } = DefaultVirtualPortraitMonitors;
      [JsonProperty("webcam")] public bool WebCam { get; private set; } = DefaultWebCam;

      /// <summary>
      /// These constants are the values of a freshly constructed set and of any key missing from
      /// the JSON; being const, their values are compiled into any code that reads them.
      /// </summary>
      public const bool DefaultAvatarEnabled = true;
      public const bool DefaultClickOnMonitors = true;
      public const bool DefaultConnectAgent = false;
      public const bool DefaultCanStreamAudio = false;
      public const int DefaultHostMaxUserCount = 1;
      public const bool DefaultCanInviteUsers = true;
      public const bool DefaultCanJoinUsers = true;
      public const bool DefaultLinuxAgent = true;
      public const bool DefaultModeratedRooms = true;
      public const bool DefaultCanMoveMonitors = true;
      public const bool DefaultOfflineMode = true;
      public const int DefaultMaxPhysicalMonitors = 1;
      public const bool DefaultPremiumEnvironments = true;
      public const bool DefaultRemoteCollaboration = true;
      public const bool DefaultCanResizeMonitors = true;
      public const bool DefaultSeeKeyboardKeys = false;
      public const bool DefaultSharedScreenPositioning = true;
      public const bool DefaultCanShareScreens = false;
      public const int DefaultMaxVirtualMonitors = 2;
      public const bool DefaultVirtualPortraitMonitors = true;
      public const bool DefaultWebCam = true;

      /// <summary>
      /// The as cast turns any other type into null, which the typed Equals rejects, so comparing
      /// with an object that is not a LicensedFeatures gives false.
      /// </summary>
      public override bool Equals(object obj) => Equals(obj as LicensedFeatures);
      /// <summary>
      /// Compares every bound property; resolution lists are compared element by element in the
      /// sorted order that the setter keeps.
      /// </summary>
      public bool Equals(LicensedFeatures that)
      {
        return
          that != null &&
          (
            ReferenceEquals(this, that) ||
            (
              AvatarEnabled == that.AvatarEnabled &&
              ClickOnMonitors == that.ClickOnMonitors &&
              ConnectAgent == that.ConnectAgent &&
              CanStreamAudio == that.CanStreamAudio &&
              HostMaxUserCount == that.HostMaxUserCount &&
              CanInviteUsers == that.CanInviteUsers &&
              CanJoinUsers == that.CanJoinUsers &&
              LinuxAgent == that.LinuxAgent &&
              ModeratedRooms == that.ModeratedRooms &&
              CanMoveMonitors == that.CanMoveMonitors &&
              OfflineMode == that.OfflineMode &&
              MaxPhysicalMonitors == that.MaxPhysicalMonitors &&
              PremiumEnvironments == that.PremiumEnvironments &&
              RemoteCollab == that.RemoteCollab &&
              CanResizeMonitors == that.CanResizeMonitors &&
              AuthorizedResolutions.SequenceEqual(that.AuthorizedResolutions) &&
              SeeKeyboardKeys == that.SeeKeyboardKeys &&
              SharedScreenPositioning == that.SharedScreenPositioning &&
              CanShareScreens == that.CanShareScreens &&
              MaxVirtualMonitors == that.MaxVirtualMonitors &&
              VirtualPortraitMonitors == that.VirtualPortraitMonitors &&
              WebCam == that.WebCam
            )
          );
      }

      /// <summary>
      /// A multiply-and-add hash with seed 23 and factor 37 that wraps on overflow; bools hash to 1
      /// or 0, so the first step is 23 * 37 + 1 = 852 when AvatarEnabled is true. Leaving
      /// AuthorizedResolutions out still gives equal objects equal hashes, because it only narrows
      /// what is mixed in.
      /// </summary>
      public override int GetHashCode() =>
        unchecked(((((((((((((((((((((23 * 37 +
        AvatarEnabled.GetHashCode()) * 37 +
        ClickOnMonitors.GetHashCode()) * 37 +
        ConnectAgent.GetHashCode()) * 37 +
        CanStreamAudio.GetHashCode()) * 37 +
        HostMaxUserCount.GetHashCode()) * 37 +
        CanInviteUsers.GetHashCode()) * 37 +
        CanJoinUsers.GetHashCode()) * 37 +
        LinuxAgent.GetHashCode()) * 37 +
        ModeratedRooms.GetHashCode()) * 37 +
        CanMoveMonitors.GetHashCode()) * 37 +
        OfflineMode.GetHashCode()) * 37 +
        MaxPhysicalMonitors.GetHashCode()) * 37 +
        PremiumEnvironments.GetHashCode()) * 37 +
        RemoteCollab.GetHashCode()) * 37 +
        CanResizeMonitors.GetHashCode()) * 37 +
        SeeKeyboardKeys.GetHashCode()) * 37 +
        SharedScreenPositioning.GetHashCode()) * 37 +
        CanShareScreens.GetHashCode()) * 37 +
        MaxVirtualMonitors.GetHashCode()) * 37 +
        VirtualPortraitMonitors.GetHashCode()) * 37 +
        WebCam.GetHashCode());

      /// <summary>
      /// Lists every bound property except AuthorizedResolutions, in the same order as the property
      /// declarations.
      /// </summary>
      public override string ToString()
      {
        var stringBuilder = new StringBuilder();
        stringBuilder.Append("{LicensedFeatures: ")
          .Append($"AvatarEnabled={AvatarEnabled}, ")
          .Append($"ClickOnMonitors={ClickOnMonitors}, ")
          .Append($"ConnectAgent={ConnectAgent}, ")
          .Append($"CanStreamAudio={CanStreamAudio}, ")
          .Append($"HostMaxUserCount={HostMaxUserCount}, ")
          .Append($"CanInviteUsers={CanInviteUsers}, ")
          .Append($"CanJoinUsers={CanJoinUsers}, ")
          .Append($"LinuxAgent={LinuxAgent}, ")
          .Append($"ModeratedRooms={ModeratedRooms}, ")
          .Append($"CanMoveMonitors={CanMoveMonitors}, ")
          .Append($"OfflineMode={OfflineMode}, ")
          .Append($"MaxPhysicalMonitors={MaxPhysicalMonitors}, ")
          .Append($"PremiumEnvironments={PremiumEnvironments}, ")
          .Append($"RemoteCollab={RemoteCollab}, ")
          .Append($"CanResizeMonitors={CanResizeMonitors}, ")
          .Append($"SeeKeyboardKeys={SeeKeyboardKeys}, ")
          .Append($"SharedScreenPositioning={SharedScreenPositioning}, ")
          .Append($"CanShareScreens={CanShareScreens}, ")
          .Append($"MaxVirtualMonitors={MaxVirtualMonitors}, ")
          .Append($"VirtualPortraitMonitors={VirtualPortraitMonitors}, ")
          .Append($"WebCam={WebCam}")
          .Append('}');
        return stringBuilder.ToString();
      }
    }
    #endregion

    #region Changed EventArgs
    public sealed class AuthResChangedArgs : EventArgs
    {
      public AuthResChangedArgs(string[] oldValue, string[] newValue)
      {
        OldValue = oldValue;
        NewValue = newValue;
      }
      public string[] OldValue { get; }
      public string[] NewValue { get; }

      /// <summary>
      /// Quotes each entry and joins them with "','"; for example old ["1920x1080"] and new
      /// ["1280x720","1920x1080"] print OldValue=['1920x1080'], NewValue=['1280x720','1920x1080'].
      /// </summary>
      public override string ToString() =>
        "{AuthResChangedArgs: OldValue=['" + String.Join("','", OldValue) + "'], NewValue=['" + String.Join("','", NewValue) + "']}";
    }

    /// <summary>
    /// Carries no old value because these events fire only when the value flipped, so the old value
    /// is the negation of NewValue.
    /// </summary>
    public sealed class BoolChangedArgs : EventArgs
    {
      public BoolChangedArgs(bool newValue)
      {
        NewValue = newValue;
      }
      public bool NewValue { get; }

      /// <summary>
      /// The doubled braces emit literal braces, giving text such as {BoolChangedArgs:
      /// NewValue=True}.
      /// </summary>
      public override string ToString() => $"{{BoolChangedArgs: NewValue={NewValue}}}";
    }

    /// <summary>
    /// Used for the three integer limits: HostMaxUserCount, MaxPhysicalMonitors and
    /// MaxVirtualMonitors.
    /// </summary>
    public sealed class IntChangedArgs : EventArgs
    {
      public IntChangedArgs(int oldValue, int newValue)
      {
        OldValue = oldValue;
        NewValue = newValue;
      }
      public int OldValue { get; }
      public int NewValue { get; }

      public override string ToString() => $"{{IntChangedArgs: OldValue={OldValue}, NewValue={NewValue}}}";
    }
    #endregion
  }
}
