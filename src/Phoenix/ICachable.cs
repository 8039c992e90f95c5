/*
 * An object that the Phoenix caches hand out again: it is told when it goes into a cache and when
 * it comes back out.
 */
namespace Phoenix
{
    public interface ICachable
    {
        void OnReleaseToCache();

        void OnRestoreFromCache();
    }
}
