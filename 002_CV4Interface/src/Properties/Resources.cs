// Blank placeholders for the program's missing art: each image is empty, of the size its name gives.
using System.Drawing;

namespace CV4.Interface.Properties
{
    internal static class Resources
    {
        internal static Bitmap cancel_icon_24 { get { return new Bitmap(24, 24); } }
        internal static Bitmap page_save { get { return new Bitmap(16, 16); } }
        internal static Bitmap report_delete_32 { get { return new Bitmap(32, 32); } }
    }
}
