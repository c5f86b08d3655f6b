/*
 * A page model that ends its work when its page is unloaded.
 */
namespace Dispatcher.Controls
{
    public interface IUninitializableModel
    {
        void Uninitialize();
    }
}
