/*
 * The mode of the payments receiver: Ready, or Manual while a page binds the payments itself.
 */
namespace Garvifen.BusinessObjects.PR
{
    public enum PrState
    {
        Ready,
        Manual
    }
}
