/*
 * Names the payment batch states; members get the default values zero through five in declaration
 * order.
 */
namespace ConnectorMiddleware.API.DTO
{
    public enum PaymentBatchStatus {
        Awaiting,
        Ongoing,
        Finalized,
        Completed,
        Error,
        Total
    }
}
