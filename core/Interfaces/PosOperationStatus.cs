/*
 * The statuses that the card terminal reports during a payment.
 */
namespace Interfaces.PosTerminal.Enums
{
    public enum PosOperationStatus
    {
        NotInitialized,
        WairingForPin,
        Processing,
        ApprovedOrCompleted,
        Declined
    }
}
