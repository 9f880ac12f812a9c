/*
 * Declares the client settings: base URL, enrollment GUID and subscription key.
 */
using System;

namespace RpsMiddlewareClient.DataContracts {
    public interface IConfig {
        string RpsMiddlewareURL { get; set; }

        Guid MIDEnrollmentGUID { get; set; }

        string OcpApimSubscriptionKey { get; set; }
    }
}
