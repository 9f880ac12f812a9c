using System.IO;

namespace Zalvario.Meep.Connector {

    /// <summary>
    /// Entry point of the connector: holds its state and the managers that do its work
    /// </summary>
    public static class Connector {

        /// <summary>
        /// True once the connector has been initialized
        /// </summary>
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Describes the state of the connector
        /// </summary>
        public static string StatusMessage { get; private set; } = "The connector is not initialized";

        /// <summary>
        /// Generates the vendor master file
        /// </summary>
        public static VendorManagement VendorManagement { get; private set; }

        /// <summary>
        /// Initializes the connector
        /// </summary>
        /// <param name="outputFolder">Folder where the generated files are written, created when missing</param>
        public static void Initialize(string outputFolder) {
            // Creates the folder and any missing parents, and does nothing when it already exists.
            Directory.CreateDirectory(outputFolder);
            VendorManagement = new VendorManagement(outputFolder);
            // Set only after the manager exists, so a caller that sees true finds VendorManagement
            // assigned. Calling Initialize again replaces the manager with one for the new folder.
            IsInitialized = true;
            StatusMessage = "The connector is ready";
        }
    }
}
