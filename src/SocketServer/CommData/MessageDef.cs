/*
 * Builds and reads "key=value" fields separated by "|". getValue returns the text after a key up
 * to the next separator, and MsgStatus produces cached status lines; GenerateInServerMessage, for
 * example, returns "MsgType=MsgStatus|status=InServer".
 */
using System;

namespace SocketServer.CommData {
    public class MessageDef {
        private const string SPLITOR = "|";

        private static string getValue(string input, string key) {
            string result = "";

            if (input != null) {
                if (key != null && key.Length >= 1) {

                    // Finds the first occurrence of the key, ignoring case.
                    int p1 = input.IndexOf(key, StringComparison.OrdinalIgnoreCase);
                    if (p1 >= 0) {
                        int p2 = input.IndexOf(SPLITOR, p1, StringComparison.OrdinalIgnoreCase);

                        // Example: input "MsgType=MsgStatus|status=InPDA" with key "status=" gives
                        // p1 18, moved to 25; no "|" follows, so p2 becomes 30 and Substring(25,
                        // 5) yields "InPDA".
                        p1 = p1 + key.Length;

                        if (p2 < 0) {
                            p2 = input.Length;
                        }

                        result = input.Substring(p1, p2 - p1);
                    }
                }
            }
            // A null input, a missing key and an empty value all end as "" here and are returned
            // as null.
            result = result.Trim();

            if (result.Equals("")) {
                return null;
            }

            return result;
        }

        public class MsgTypes {
            public const string MsgStatus = "MsgStatus";            
        }
        
        public class MsgKeysBase {
            
            public const string MsgType = "MsgType=";
            
        }
        public class MsgStatus {
            public class Keys : MsgKeysBase{
                public const string Status = "status=";
            }
            public class Values {
                public class Statuses {
                    public const string InServer = "InServer";
                    public const string InPDA = "InPDA";
                    public const string TooBig = "TooBig";
                }
            }
            /// <summary>
            /// Built on the first call and returned from then on; the other two status lines follow
            /// the same pattern.
            /// </summary>
            private static string inServerMessage = null;
            public static string GenerateInServerMessage() {
                if (inServerMessage == null) {
                    inServerMessage = MsgKeysBase.MsgType + MsgTypes.MsgStatus + SPLITOR
                       + Keys.Status + Values.Statuses.InServer;
                }
                return inServerMessage;
            }

            private static string inPDAMessage = null;
            public static string GenerateInPDAMessage() {
                if (inPDAMessage == null) {
                    inPDAMessage = MsgKeysBase.MsgType + MsgTypes.MsgStatus + SPLITOR
                       + Keys.Status + Values.Statuses.InPDA;
                }
                return inPDAMessage;
            }

            private static string tooBigMessage = null;
            public static string GenerateExceededMessage() {
                if (tooBigMessage == null) {
                    tooBigMessage = MsgKeysBase.MsgType + MsgTypes.MsgStatus + SPLITOR
                       + Keys.Status + Values.Statuses.TooBig;
                }
                return tooBigMessage;
            }
        }
    }
}
