namespace Zalvario.Meep.Connector {

    /// <summary>
    /// Helpers for values as GP stores them
    /// </summary>
    public static class Utils {

        /// <summary>
        /// A GP phone value is ten characters of number followed by the extension.
        /// </summary>
        private const int PhoneLength = 10;

        /// <summary>
        /// Telephone number of a GP phone value: its first ten digits
        /// </summary>
        /// <param name="phone">Phone as GP keeps it, ten digits for the number followed by four for the extension</param>
        /// <returns>The number without extension, empty for null</returns>
        public static string PhonePart(string phone) {
            if (phone == null) {
                return string.Empty;
            }
            // Values of ten characters or fewer are returned whole, so "555123" stays "555123".
            return phone.Length > PhoneLength ? phone.Substring(0, PhoneLength) : phone;
        }

        /// <summary>
        /// Extension of a GP phone value: what follows its tenth digit
        /// </summary>
        /// <param name="phone">Phone as GP keeps it, ten digits for the number followed by four for the extension</param>
        /// <returns>The extension, empty when there is none or it is all zeros</returns>
        public static string ExtensionPart(string phone) {
            if (phone == null || phone.Length <= PhoneLength) {
                return string.Empty;
            }
            string extension = phone.Substring(PhoneLength);
            // Trim('0') only tests for an all-zero extension. A real one is returned untrimmed:
            // "55512345670012" gives "0012", and "55512345670000" gives empty.
            return extension.Trim('0').Length == 0 ? string.Empty : extension;
        }
    }
}
