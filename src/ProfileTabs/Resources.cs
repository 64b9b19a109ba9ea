using System.Drawing;

namespace ProfileTabs
{
    /// <summary>Button glyphs of the profile page. The art is not in the sources: each is a blank placeholder.</summary>
    internal static class Resources
    {
        public static Image GetAdditionalFolderImage()
        {
            return new Bitmap(16, 16);
        }

        public static Image GetPropertiesImage()
        {
            return new Bitmap(16, 16);
        }
    }

    /// <summary>The wizard's side image, a blank placeholder.</summary>
    internal static class ImageResources
    {
        public static Image GetWizardImage()
        {
            return new Bitmap(164, 332);
        }
    }
}
