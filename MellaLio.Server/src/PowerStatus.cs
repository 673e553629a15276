/*
 * Client power states; Sleeping is zero, so an unset PowerStatus is Sleeping, not Unknown.
 */
namespace MellaLio.Server
{
    public enum PowerStatus
    {
        Sleeping,
        Awake,
        Unknown
    }
}
