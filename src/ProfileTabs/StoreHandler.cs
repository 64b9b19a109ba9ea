/*
 * Declares the callback type that receives the ProfileStore raising it.
 */
namespace ProfileTabs
{
    internal delegate void StoreHandler(ProfileStore sender);
}
