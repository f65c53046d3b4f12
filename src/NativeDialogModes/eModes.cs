using Commons;

namespace NativeDialogModes {
		/// <summary>
		///   Enumerates the possible modes of the native sharing dialog
		/// </summary>
		public enum eModes {
		    WEBVIEW_DIALOG_MODE = 0,
		    /// <summary>
		    /// Takes the implicit value 1, following the explicit 0.
		    /// </summary>
		    FAST_APP_SWITCH_SHARE_DIALOG,
		}
}
