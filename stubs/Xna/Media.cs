// Stands in for Microsoft XNA Framework 3.1 (Microsoft.Xna.Framework.Media). UILibrary imports
// the namespace and calls nothing in it.
namespace Microsoft.Xna.Framework.Media
{
    internal class MediaPlayer
    {
    }
}
