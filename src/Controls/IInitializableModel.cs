/*
 * A page model that starts its work when its page is loaded.
 */
namespace Dispatcher.Controls
{
    public interface IInitializableModel
    {
        void Initialize();
    }
}
