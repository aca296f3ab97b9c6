/*
 * Reads a plain text configuration file from the program's directory into a list of trimmed lines,
 * looks values up by name, and can write the list back. Derived classes must call LoadConfigFile
 * first, since getConfigValue, getConfigIntValue and SaveConfigFile all work on the shared lines
 * list. getConfigIntValue reads through getConfigValue, and IsEncrypted strips the marker pair
 * from a value that has already been read.
 */
namespace CartonCheck.Util
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using PB50;

    internal class AppConfigLoaderBase
    {

        #region Fields
        /// <summary>
        /// Filled by LoadConfigFile, scanned from the top by getConfigValue and written back as is
        /// by SaveConfigFile.
        /// </summary>
        protected List<string> lines = new List<string>();
        /// <summary>
        /// Not readonly, so a derived class can set another file name before LoadConfigFile or
        /// SaveConfigFile runs.
        /// </summary>
        protected string configFileName = "appconfig.txt";
      
        /// <summary>
        /// IsEncrypted looks for this marker pair inside a value and matches both case-sensitively.
        /// </summary>
        protected const string encryptedStart = "<Encrypted>";
        protected const string encryptedEnd = "</Encrypted>";

        #endregion

        #region Constructor
        public AppConfigLoaderBase()
        {
           
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Static, so it can be called without a loader instance; for example a CodeBase directory
        /// of file:\C:\App comes back as C:\App.
        /// </summary>
        public static string getProgramPath()
        {
            // CodeBase is a URI, so after GetDirectoryName the directory comes back with a
            // "file:\" prefix on Windows, and "file:" before "/dir" under Mono, that must be cut
            // off before it can be used as a file path.
            string codeBase = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
            string search = Path.DirectorySeparatorChar == '\\' ? "file:\\" : "file:";
            int index = codeBase.IndexOf(search);
            // Only a prefix at position 0 is cut; a match further in leaves the path as it is.
            if (index == 0)
            {
                codeBase = codeBase.Substring(search.Length,
                    codeBase.Length - search.Length);
            }

            return codeBase;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Each call appends to lines without clearing it, so loading twice keeps two copies and
        /// lookups still return the first one. A missing file throws a plain Exception that names
        /// the file, and lines is left as it was.
        /// </summary>
        protected void LoadConfigFile()
        {
            string filepath = Path.Combine(getProgramPath(), configFileName);
            if (File.Exists(filepath))
            {

                StreamReader reader = new StreamReader(filepath);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Lines are stored trimmed, so SaveConfigFile writes them back without their
                    // original leading or trailing spaces.
                    lines.Add(line.Trim());
                }
                reader.Close();
            }
            else
            {
                throw new Exception(configFileName + " does not exist. ");
            }
        }

        protected void SaveConfigFile()
        {
            string filepath = Path.Combine(IOUtil.getProgramPath(), configFileName);
            // Overwrites any existing file with the current lines, one per line, in list order.
            StreamWriter writer = new StreamWriter(filepath);
            foreach (string line in lines)
            {
                writer.WriteLine(line);
            }
            writer.Close();
        }

        protected int getConfigIntValue(string configName)
        {
            try
            {
                // A non-number, a value outside the Int32 range and any error from getConfigValue
                // all come out as the same generic loading message.
                return Convert.ToInt32(getConfigValue(configName));
            }
            catch (Exception)
            {
                throw new Exception("Error on loading " + configName + " from configuration file");
            }
        }

        protected string getConfigValue(string configName)
        {
            try
            {
                foreach (string line in lines)
                {
                    // The name may occur anywhere in the line and case is ignored, so the first
                    // line containing it wins: with name Port and the line PortNumber 5000 coming
                    // first, the value read is Number 5000.
                    int index = line.IndexOf(configName, StringComparison.OrdinalIgnoreCase);
                    if (index >= 0)
                    {
                        index += configName.Length;//the index will remember the beginning pos of the value right after configName
                        // Only the name is cut off and any separator stays, so Timeout 30 gives 30
                        // but Timeout = 30 gives = 30.
                        return line.Substring(index, line.Length - index).Trim();
                    }
                }

                // The catch just below also catches this throw, so a missing name shows up as the
                // generic loading message like any other failure.
                throw new Exception(configName + " is missing in the configuration file");
            }
            catch (Exception)
            {
                throw new Exception("Error on loading " + configName + " from configuration file");
            }
        }

        /// <summary>
        /// Returns the text between the markers and drops anything before the start marker and from
        /// the end marker on. If either marker is missing, the value passes through unchanged and
        /// false is returned.
        /// </summary>
        protected bool IsEncrypted(string value, out string strippedValue)
        {
            int startIndex = value.IndexOf(encryptedStart);
            int endIndex = value.IndexOf(encryptedEnd);

            if (startIndex >= 0 && endIndex > 0)
            {
                // Example: <Encrypted>abc</Encrypted> gives start 0, moved to 11, and end 14, so
                // the stripped value is the three characters abc.
                startIndex += encryptedStart.Length;
                strippedValue = value.Substring(startIndex, endIndex - startIndex);
                return true ;
            }
            else
            {
                strippedValue = value ;
                return false;
            }
        }
        #endregion
    }
}
