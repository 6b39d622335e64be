// Stand-in for the native plug-in's share sheet (VoxelBusters.NativePlugins), the phone's: it prints
// what would be shared and answers that the sheet was closed.
using System;
using System.Linq;
using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins
{
    public enum eShareOptions { MESSAGE, MAIL, FB, TWITTER, WHATSAPP }

    public enum eShareResult { CLOSED }

    public class ShareSheet
    {
        public string Text;
        public string URL;
        public eShareOptions[] ExcludedShareOptions = new eShareOptions[0];
    }

    public static class NPBinding
    {
        public static readonly UIBinding UI = new UIBinding();
        public static readonly SharingBinding Sharing = new SharingBinding();
    }
}

namespace VoxelBusters.NativePlugins.Internal
{
    public class UIBinding
    {
        public void SetPopoverPointAtLastTouchPosition() { }
    }

    public class SharingBinding
    {
        public delegate void SharingCompletion(eShareResult result);

        /// <summary>
        /// Unlike the plug-in's native share sheet, this prints the sheet and calls the completion
        /// at once with CLOSED.
        /// </summary>
        public void ShowView(ShareSheet shareSheet, SharingCompletion onCompletion)
        {
            string excluded = shareSheet.ExcludedShareOptions.Length > 0 ? string.Join(" ", shareSheet.ExcludedShareOptions) : "none";
            Console.WriteLine("share sheet: \"" + shareSheet.Text + "\" " + shareSheet.URL + " (excluded: " + excluded + ")");
            onCompletion(eShareResult.CLOSED);
        }
    }
}
