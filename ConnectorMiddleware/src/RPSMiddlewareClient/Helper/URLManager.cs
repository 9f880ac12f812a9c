/*
 * Keeps relative API route paths as compile-time string constants.
 */
namespace RPSMiddlewareClient.Helper {
    public static class URLManager {
        public const string ActualizePaymentBatch = "/api/actualizePaymentBatch";
    }
}
