/*
 * Exposes the native agent library to managed code through P/Invoke by declaring its exports and
 * the callback delegate types it calls back through. Calls that return text are wrapped: each
 * wrapper allocates a StringBuilder, passes its capacity as the buffer size, and turns the result
 * into a string, string.Empty, null or a Uri. Three wrappers retry with doubling buffers up to a
 * fixed limit when the native call reports failure. IsRunning mirrors the outcome of Start and
 * Stop. The ABI version check runs once, lazily, on the first read of IsExpectedDllAbiVersion.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace Zalroto.Common.Interop
{
  /// <summary>
  /// Turns off the runtime's unmanaged-code permission stack walk on every call into the native
  /// library declared in this class.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  public static class ZalrotoAgentApi
  {
    /// <summary>
    /// Compared against the value the native GetDllAbiVersion export returns, so it must be raised
    /// together with the native library whenever the exported signatures change.
    /// </summary>
    public const int ExpectedDllAbiVersion = 4;

    /// <summary>
    /// Every DllImport below loads this one file, so all the externs share one native module and
    /// its internal state.
    /// </summary>
    private const string DllPath = "zalroto-native-dll.dll";

    /// <summary>
    /// The first read triggers the version check in the static constructor's Lazy; later reads
    /// return the cached result without calling native code again.
    /// </summary>
    public static bool IsExpectedDllAbiVersion => IsExpectedDllAbiVersionLazy.Value;

    /// <summary>
    /// Only Start and Stop change this flag, so it reflects the last call made through this class,
    /// not the native state itself.
    /// </summary>
    public static bool IsRunning { get; private set; } = false;

    /// <summary>
    /// The out strings are filled from the buffers even when the native call returns false, so
    /// callers must check the return value before trusting them.
    /// </summary>
    public static bool ExtractCredentials(string base64, out string usernameOut, out string spcOut)
    {
      var usernameBuffer = new StringBuilder(100);
      // The native side is told this capacity, so longer values cannot be returned through this
      // wrapper.
      var spcBuffer = new StringBuilder(5);

      var isSuccess = ExtractCredentialsExtern(base64, usernameBuffer, usernameBuffer.Capacity, spcBuffer, spcBuffer.Capacity);
      usernameOut = usernameBuffer.ToString();
      spcOut = spcBuffer.ToString();
      return isSuccess;
    }

    /// <summary>
    /// A null or empty path selects ZipLogFiles; any other value selects ZipLogFilesTo with that
    /// path. Either way, the 260-character buffer receives the path the native code reports.
    /// </summary>
    public static int ZipLogFiles(ref string inputZipPath)
    {
      var buffer = new StringBuilder(260);
      var result = string.IsNullOrEmpty(inputZipPath)
      ? ZipLogFilesExtern(buffer, buffer.Capacity)
      : ZipLogFilesToExtern(inputZipPath, buffer, buffer.Capacity);
      // The caller's variable is overwritten on every call, whatever the result code, so the path
      // passed in is lost after the call.
      inputZipPath = buffer.ToString();
      return result;
    }

    public static string GetAccountType()
    {
      var buffer = new StringBuilder(256);
      // A false return maps to string.Empty rather than null; GetEmail and GetSessionId follow the
      // same rule.
      return GetAccountTypeExtern(buffer, buffer.Capacity) ? buffer.ToString() : string.Empty;
    }

    public static string GetEmail()
    {
      var buffer = new StringBuilder(256);
      return GetEmailExtern(buffer, buffer.Capacity) ? buffer.ToString() : string.Empty;
    }

    /// <summary>
    /// Retries with a doubled buffer each time the native call returns false. Sizes are character
    /// capacities of 4096, 8192, and so on up to 262144, which makes seven attempts in all.
    /// </summary>
    public static string QuerySessionJson(bool ignoreAmplitudeData = false)
    {
      const int maxJsonBuffSize = 256 * 1024; // 256 KB
      var jsonBuffSize = 4 * 1024; // 4 KB
      do
      {
        var jsonBuffer = new StringBuilder(jsonBuffSize);
        // The log flag is passed as false on every attempt, and the caller's ignoreAmplitudeData
        // flag is forwarded unchanged.
        if (QuerySessionJsonExtern(jsonBuffer, jsonBuffer.Capacity, false, ignoreAmplitudeData))
          return jsonBuffer.ToString();

        // After the 262144 attempt fails, the size becomes 524288, which exceeds the maximum and
        // ends the loop.
        jsonBuffSize *= 2;
      } while (jsonBuffSize <= maxJsonBuffSize);

      // Dividing by two recovers the size of the last attempt, for example 524288 / 2 = 262144.
      Trace.WriteLine($"QuerySessionJson(jsonBuffer, {jsonBuffSize / 2}, false) failed", "ERROR");
      return string.Empty;
    }

    /// <summary>
    /// Whitespace-only or null parameters route to the plain TrackEvent export, so an empty JSON
    /// string is never sent to TrackEventWithParameters.
    /// </summary>
    public static void TrackEvent(string eventName, string jsonParams = null)
    {
      if (string.IsNullOrWhiteSpace(jsonParams))
      {
        TrackEventExtern(eventName);
      }
      else
      {
        TrackEventWithParametersExtern(eventName, jsonParams);
      }
    }

    public static string GetSessionId()
    {
      var buffer = new StringBuilder(256);
      return GetSessionIdExtern(buffer, buffer.Capacity) ? buffer.ToString() : string.Empty;
    }

    /// <summary>
    /// The native Login export takes the pairing code first and the username second, the reverse of
    /// this method's parameters, so the order in the call below matters.
    /// </summary>
    public static int SignIn(string username, string securePairingCode)
    {
      return SignInExtern(securePairingCode, username);
    }

    public static int Start()
    {
      var result = StartExtern();
      // Only a result of 0 counts as running; any other code leaves IsRunning false and is
      // returned for the caller to inspect.
      IsRunning = result == 0;
      return result;
    }

    public static void Stop()
    {
      // The flag is cleared before the native Stop runs, so IsRunning is false even if StopExtern
      // throws.
      IsRunning = false;
      StopExtern();
    }

    public static string GetUsername()
    {
      var usernameBuffer = new StringBuilder(100);
      // Unlike the other string getters, this returns null rather than string.Empty on failure, so
      // callers must handle null.
      return GetUsernameExtern(usernameBuffer, usernameBuffer.Capacity) ? usernameBuffer.ToString() : null;
    }

    public static Uri GetWebRootUrl()
    {
      var urlBuffer = new StringBuilder(2000);
      // The && binds before ?:, so null is returned both when the native call fails and when the
      // text is not an absolute URI.
      return GetWebRootUrlExtern(urlBuffer, urlBuffer.Capacity) && Uri.TryCreate(urlBuffer.ToString(),
      UriKind.Absolute, out var result) ? result : null;
    }

    /// <summary>
    /// Shares one native export with the getter; the setter discards the returned value.
    /// </summary>
    public static void SetGlobalBitRateKbps(int bitRateKbps)
    {
      GetSetGlobalBitRateKbpsExtern(bitRateKbps);
    }

    public static int GetGlobalBitRateKbps()
    {
      // Reading passes 0 to the shared get/set export and returns whatever that export returns.
      // GetGlobalFrameRateFps reads the frame rate the same way.
      return GetSetGlobalBitRateKbpsExtern(0);
    }

    public static int GetGlobalFrameRateFps()
    {
      return GetSetGlobalFrameRateFpsExtern(0);
    }

    public static void SetGlobalFrameRateFps(int frameRateFps)
    {
      GetSetGlobalFrameRateFpsExtern(frameRateFps);
    }

    /// <summary>
    /// Tries character capacities of 1024, 2048, 4096 and 8192, four attempts in all, before giving
    /// up with string.Empty.
    /// </summary>
    public static string GetAdbExePath()
    {
      const int maxBufferSize = 8 * 1024;
      var bufferSize = 1 * 1024;
      do
      {
        var bufferOut = new StringBuilder(bufferSize);
        if (GetAdbExePathExtern(bufferOut, bufferOut.Capacity))
        {
          return bufferOut.ToString();
        }

        bufferSize *= 2;
      } while (bufferSize <= maxBufferSize);

      // bufferSize is 16384 here, so the message reports 8192, the last size tried.
      Trace.WriteLine($"GetAdbExePath(bufferOut, {bufferSize / 2}) failed", "ERROR");
      return string.Empty;
    }

    /// <summary>
    /// Tries capacities of 4096, 8192 and 16384, three attempts, then logs 16384 and returns
    /// string.Empty.
    /// </summary>
    public static string GetAdbDevicesJson()
    {
      const int maxJsonBufferSize = 16 * 1024;
      var jsonBufferSize = 4 * 1024;
      do
      {
        var jsonBuffer = new StringBuilder(jsonBufferSize);
        if (GetAdbDevicesJsonExtern(jsonBuffer, jsonBuffer.Capacity))
        {
          return jsonBuffer.ToString();
        }

        jsonBufferSize *= 2;
      } while (jsonBufferSize <= maxJsonBufferSize);

      Trace.WriteLine($"GetAdbDevicesJson(bufferOut, {jsonBufferSize / 2}) failed", "ERROR");
      return string.Empty;
    }

    /// <summary>
    /// Called only through the Lazy in the static constructor by the shown code; the value it
    /// returns is compared with ExpectedDllAbiVersion.
    /// </summary>
    [DllImport(DllPath, EntryPoint = "GetDllAbiVersion")]
    public static extern int GetDllAbiVersionExtern();

    /// <summary>
    /// The function pointer handed to native code stays valid only while the delegate is reachable,
    /// so callers must keep their own reference to each registered delegate for as long as the
    /// native side may invoke it. The same holds for every Set...Callback below.
    /// </summary>
    [DllImport(DllPath, EntryPoint = "RegisterMainThreadCallback")]
    public static extern void RegisterMainThreadCallback([MarshalAs(UnmanagedType.FunctionPtr)] MainThreadCb cb);

    [DllImport(DllPath, EntryPoint = "SetDebugInfoCallback")]
    public static extern void SetDebugInfoCallback([MarshalAs(UnmanagedType.FunctionPtr)] DebugInfoCb cb);

    [DllImport(DllPath, EntryPoint = "SetDialogMessageCallback")]
    public static extern void SetDialogMessageCallback([MarshalAs(UnmanagedType.FunctionPtr)] DialogMessageCb cb);

    [DllImport(DllPath, EntryPoint = "SetErrorMessageCallback")]
    public static extern void SetErrorMessageCallback([MarshalAs(UnmanagedType.FunctionPtr)] ErrorMessageCb cb);

    [DllImport(DllPath, EntryPoint = "SetFunctionCallback")]
    public static extern void SetFunctionCallback([MarshalAs(UnmanagedType.FunctionPtr)] FunctionCb cb);

    [DllImport(DllPath, EntryPoint = "SetLoginStatusChangeCallback")]
    public static extern void SetLoginStatusChangeCallback([MarshalAs(UnmanagedType.FunctionPtr)] LoginStatusChangeCb cb);

    [DllImport(DllPath, EntryPoint = "SetOpenInBrowserCallback")]
    public static extern void SetOpenInBrowserCallback([MarshalAs(UnmanagedType.FunctionPtr)] OpenInBrowserCb cb);

    [DllImport(DllPath, EntryPoint = "SetPairingCodeCallback")]
    public static extern void SetPairingCodeCallback([MarshalAs(UnmanagedType.FunctionPtr)] PairingCodeCb cb);

    [DllImport(DllPath, EntryPoint = "SetSessionStatusChangeCallback")]
    public static extern void SetSessionStatusChangeCallback([MarshalAs(UnmanagedType.FunctionPtr)] SessionStatusChangeCb cb);

    [DllImport(DllPath, EntryPoint = "SetUpdateFeaturesCallback")]
    public static extern void SetUpdateFeaturesCallback([MarshalAs(UnmanagedType.FunctionPtr)] UpdateFeaturesCb cb);

    [DllImport(DllPath, EntryPoint = "SetScreenCaptureUnsupportedFormatCallback")]
    public static extern void SetScreenCaptureUnsupportedFormatCallback([MarshalAs(UnmanagedType.FunctionPtr)] ScreenCaptureUnsupportedFormatCb cb);

    /// <summary>
    /// U1 marshals the return as a one-byte bool rather than the default four-byte Win32 BOOL. With
    /// CharSet.Unicode, the string and StringBuilder arguments are passed as UTF-16, which is why
    /// sizes are given in words.
    /// </summary>
    [DllImport(DllPath, EntryPoint = "ExtractCredentials", CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool ExtractCredentialsExtern(string base64, StringBuilder usernameBuffer, int usernameBufferSizeInWords, StringBuilder spcBuffer, int spcBufferSizeInWords);

    /// <summary>
    /// Passes two UTF-16 strings, the major and minor version numbers, and a one-byte flag to the
    /// native Setup export.
    /// </summary>
    [DllImport(DllPath, CharSet = CharSet.Unicode)]
    public static extern void Setup(string hostName, string appWorkDir, int majorVersion, int minorVersion, [MarshalAs(UnmanagedType.U1)] bool isSystem);

    [DllImport(DllPath)]
    public static extern void SetUpCameraFiles(byte[] logoBuffer, int logoSizeInBytes, byte[] blankBuffer, int blankSizeInBytes);

    [DllImport(DllPath)]
    public static extern void EnableAutoUploadLogs([MarshalAs(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// The native code calls cb with current and total counts; the delegate returns a one-byte bool
    /// to the native side.
    /// </summary>
    [DllImport(DllPath)]
    public static extern int UploadLogs([MarshalAs(UnmanagedType.FunctionPtr)] UploadLogsStatusCb cb);

    [DllImport(DllPath, EntryPoint = "ZipLogFiles", CharSet = CharSet.Unicode)]
    private static extern int ZipLogFilesExtern(StringBuilder bufferOut, int sizeInWords);

    [DllImport(DllPath, EntryPoint = "ZipLogFilesTo", CharSet = CharSet.Unicode)]
    private static extern int ZipLogFilesToExtern(string inputZipPath, StringBuilder bufferOut, int sizeInWords);

    [DllImport(DllPath)]
    public static extern void CallMainThreadQueue();

    [DllImport(DllPath, EntryPoint = "GetAccountType", CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    private static extern bool GetAccountTypeExtern(StringBuilder bufferOut, int sizeInWords);

    [DllImport(DllPath, EntryPoint = "GetEmail", CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    private static extern bool GetEmailExtern(StringBuilder bufferOut, int sizeInWords);

    [DllImport(DllPath)]
    public static extern long GetSecondsUntilExpiration();

    [DllImport(DllPath)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool HasGracePeriodExpired();

    [DllImport(DllPath)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool IsNewUser();

    [DllImport(DllPath)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool IsVerified();

    [DllImport(DllPath)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool ReloadFeatures();

    [DllImport(DllPath)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool IsEnabledDiagnosticMode();

    [DllImport(DllPath)]
    public static extern void SetEnableDiagnosticMode([MarshalAs(UnmanagedType.U1)] bool enable);

    [DllImport(DllPath, EntryPoint = "QuerySessionJson", CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    private static extern bool QuerySessionJsonExtern(StringBuilder bufferOut, int sizeInWords, [MarshalAs(UnmanagedType.U1)] bool log, [MarshalAs(UnmanagedType.U1)] bool ignoreAmplitudeData);

    [DllImport(DllPath, CharSet = CharSet.Unicode)]
    public static extern void UpdateSessionJson(string jsonText);

    [DllImport(DllPath)]
    public static extern void EnableAnalytics([MarshalAs(UnmanagedType.U1)] bool enable);

    [DllImport(DllPath, EntryPoint = "TrackEvent", CharSet = CharSet.Unicode)]
    private static extern void TrackEventExtern(string eventName);

    [DllImport(DllPath, EntryPoint = "TrackEventWithParameters", CharSet = CharSet.Unicode)]
    private static extern void TrackEventWithParametersExtern(string eventName, string jsonParams);

    [DllImport(DllPath)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool CanStart();

    [DllImport(DllPath)]
    public static extern void SetDenyConnection([MarshalAs(UnmanagedType.U1)] bool bDenyConnection);

    [DllImport(DllPath, EntryPoint = "GetSessionId", CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    private static extern bool GetSessionIdExtern(StringBuilder bufferOut, int sizeInWords);

    /// <summary>
    /// Exposed under a different managed name than its entry point, so searches for the native
    /// export must use IsLoggedIn.
    /// </summary>
    [DllImport(DllPath, EntryPoint = "IsLoggedIn")]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool IsSignedIn();

    /// <summary>
    /// Kept private so callers go through SignIn, which supplies the arguments in this order.
    /// </summary>
    [DllImport(DllPath, EntryPoint = "Login", CharSet = CharSet.Unicode)]
    private static extern int SignInExtern(string securePairingCode, string username);

    [DllImport(DllPath)]
    public static extern void SignOut();

    /// <summary>
    /// Private so that every start passes through Start, which records IsRunning; Stop does the
    /// same for StopExtern.
    /// </summary>
    [DllImport(DllPath, EntryPoint = "Start")]
    private static extern int StartExtern();

    [DllImport(DllPath, EntryPoint = "Stop")]
    private static extern void StopExtern();

    [DllImport(DllPath, EntryPoint = "UserId", CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    private static extern bool GetUsernameExtern(StringBuilder usernameBuffer, int sizeInWords);

    [DllImport(DllPath, EntryPoint = "WebRootUrl", CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    private static extern bool GetWebRootUrlExtern(StringBuilder urlBuffer, int sizeInWords);

    [DllImport(DllPath)]
    public static extern void UpdateCheck([MarshalAs(UnmanagedType.U1)] bool bSilent);

    [DllImport(DllPath)]
    public static extern void UpdateCleanup();

    [DllImport(DllPath)]
    public static extern int GetPhysicalDisplayCount();

    [DllImport(DllPath)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool HasExceededPhysicalScreens();

    [DllImport(DllPath)]
    public static extern void WillChangeVirtualDisplay();

    [DllImport(DllPath)]
    public static extern void DidChangeVirtualDisplay();

    [DllImport(DllPath)]
    public static extern void SetVirtualDisplayRequestCallback(VirtualDisplayRequestCb cb);

    [DllImport(DllPath)]
    public static extern void AddVirtualDisplayResolution(int widthPx, int heightPx);

    [DllImport(DllPath)]
    public static extern void ClearVirtualDisplayResolutions();

    [DllImport(DllPath)]
    public static extern void SetVirtualDisplaySizeChangeCallback(VirtualDisplaySizeChangeCb cb);

    [DllImport(DllPath)]
    public static extern void SetSupportedVirtualDisplayCount(int count);

    [DllImport(DllPath)]
    public static extern void SetVirtualDisplayChangeCallback(VirtualDisplayChangeCb cb);

    [DllImport(DllPath)]
    public static extern void SetIsVirtualDisplayEnabledCallback(IsVirtualDisplayEnabledCb cb);

    [DllImport(DllPath)]
    public static extern void SetGetVirtualDisplayIndexCallback(GetVirtualDisplayIndexCb cb);

    [DllImport(DllPath)]
    public static extern double GetMaxNvencApiVersionSupported();

    /// <summary>
    /// Shared by the bit-rate getter and setter above; the frame-rate export below follows the same
    /// pattern.
    /// </summary>
    [DllImport(DllPath, EntryPoint = "GetSetGlobalBitRateKbps")]
    private static extern int GetSetGlobalBitRateKbpsExtern(int bitRateKbps);

    [DllImport(DllPath, EntryPoint = "GetSetGlobalFrameRateFps")]
    private static extern int GetSetGlobalFrameRateFpsExtern(int frameRateFps);

    [DllImport(DllPath)]
    public static extern double GetEncodeQuality();

    [DllImport(DllPath)]
    public static extern void SetEncodeQuality(double encodeQuality);

    [DllImport(DllPath)]
    public static extern void SetEnableHevc([MarshalAs(UnmanagedType.U1)]bool enable);

    [DllImport(DllPath)]
    public static extern void SetEnableHwEncodings([MarshalAs(UnmanagedType.U1)]bool enableNvenc, [MarshalAs(UnmanagedType.U1)] bool enableQuickSync, [MarshalAs(UnmanagedType.U1)] bool enableAmf);

    [DllImport(DllPath)]
    public static extern void SetEnableHwResizing([MarshalAs(UnmanagedType.U1)] bool enable);

    [DllImport(DllPath)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool IsAdbExePathValid();

    [DllImport(DllPath, EntryPoint = "GetAdbExePath", CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    private static extern bool GetAdbExePathExtern(StringBuilder bufferOut, int sizeInWords);

    [DllImport(DllPath, CharSet = CharSet.Unicode)]
    public static extern void SetAdbExePath(string adbExePath);

    [DllImport(DllPath, EntryPoint = "GetAdbDevicesJson", CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    private static extern bool GetAdbDevicesJsonExtern(StringBuilder bufferOut, int sizeInWords);

    [DllImport(DllPath, CharSet = CharSet.Unicode)]
    public static extern void SelectAdbDevice(string deviceName, [MarshalAs(UnmanagedType.U1)] bool select);

    [DllImport(DllPath, CharSet = CharSet.Unicode)]
    public static extern void ToggleAdbDevice(string deviceName);

    /// <summary>
    /// Creates the Lazy up front without calling native code, so the DLL is not touched until
    /// IsExpectedDllAbiVersion is first read.
    /// </summary>
    static ZalrotoAgentApi()
    {
      // The Lazy runs this delegate once. If the native call throws, for example because the DLL
      // cannot be loaded, the exception reaches the reader of IsExpectedDllAbiVersion.
      IsExpectedDllAbiVersionLazy = new Lazy<bool>(() =>
      {
        var abiVersion = GetDllAbiVersionExtern();

        if (abiVersion != ExpectedDllAbiVersion)
        {
          Trace.WriteLine($"Unexpected {DllPath} DLL ABI version: Expected {ExpectedDllAbiVersion}, Actual {abiVersion}.", "ERROR");
          // Stops in the debugger on a mismatch only when one is attached; without a debugger, the
          // check simply yields false.
          if (Debugger.IsAttached) Debugger.Break();
          return false;
        }

        Trace.WriteLine($"Loaded {DllPath} (ABI version {abiVersion}) successfully.", "VERBOSE");
        return true;
      });
    }

    /// <summary>
    /// Assigned only in the static constructor and read only by IsExpectedDllAbiVersion.
    /// </summary>
    private static readonly Lazy<bool> IsExpectedDllAbiVersionLazy;


    /// <summary>
    /// Every delegate below uses StdCall, which must match the calling convention the native
    /// library uses when it invokes the pointer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void MainThreadCb();

    /// <summary>
    /// CharSet.Ansi marshals the incoming native string as a narrow, null-terminated string. The
    /// other Ansi callbacks receive their text the same way.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    public delegate void DebugInfoCb(string message);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    public delegate void DialogMessageCb(string message);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    public delegate void ErrorMessageCb(string message);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    public delegate void FunctionCb(string namedFunc);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void LoginStatusChangeCb(LoginStatus status);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    public delegate void OpenInBrowserCb([MarshalAs(UnmanagedType.LPStr)] string url);

    /// <summary>
    /// Unlike the Ansi callbacks above, this one receives UTF-16 strings, and confirm arrives as a
    /// one-byte bool.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    public delegate void PairingCodeCb(string spc, string userName, [MarshalAs(UnmanagedType.U1)] bool confirm); // SPC, UserName

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void SessionStatusChangeCb(SessionStatus status);

    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    public delegate void UpdateFeaturesCb(string featuresJson);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void ScreenCaptureUnsupportedFormatCb();

    /// <summary>
    /// Returns a one-byte bool to the native uploader after each progress report of current and
    /// total.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool UploadLogsStatusCb(int current, int total);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool VirtualDisplayChangeCb(int vdIndex, [MarshalAs(UnmanagedType.U1)] bool enable, int widthPx, int heightPx);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void VirtualDisplayFinishCb(int callbackId);

    /// <summary>
    /// The native side supplies finishCb as a function pointer, which is marshaled to a delegate;
    /// the managed handler is expected to call it with the same callbackId.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void VirtualDisplayRequestCb([MarshalAs(UnmanagedType.U1)] bool enabled, int callbackId, VirtualDisplayFinishCb finishCb);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool VirtualDisplaySizeChangeCb(int vdIndex, int widthPx, int heightPx);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool IsVirtualDisplayEnabledCb(int vdIndex);

    /// <summary>
    /// Receives devNum from native code and returns an int to it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int GetVirtualDisplayIndexCb(int devNum);
  }
}
