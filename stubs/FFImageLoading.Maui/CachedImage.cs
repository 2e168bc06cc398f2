// Stand-in for FFImageLoading.Maui's CachedImage: MAUI's own Image, without the cache.
namespace FFImageLoading.Maui
{
    public class CachedImage : Image
    {
    }
}
