namespace Intuit.Tax.EFile {
    public class EFileConstants {

        /// <summary>
        /// Carriage return then line feed, the Windows line-ending pair.
        /// </summary>
        public static char[] CRLF = { '\r', '\n' };

    }
}
