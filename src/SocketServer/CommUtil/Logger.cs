/*
 * Appends timestamped messages to the console, a numbered log file, both or neither, as chosen per
 * instance. The first Write runs Initialise, which builds the folder path and picks the
 * highest-numbered existing file. After that, writeLog works under a lock: it checks the file
 * size, moves to the next number when the file is full and trims the folder by deleting the
 * lowest-numbered files. Nested DateTimeUtil supplies the timestamp text, and nested IOUtil lists
 * and name-sorts the log files.
 */
namespace SocketServer.CommUtil
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// Writes timestamped lines into rotating files named log_NNNNNNNN.txt under
    /// VelviraLogs/&lt;logDirectory&gt; beside the assembly, and deletes the lowest-named files
    /// once the folder passes its size limit.
    /// </summary>
    internal class Logger
    {
        /// <summary>
        /// Constructors without an Outputs argument keep this value and write to the file only.
        /// </summary>
        private Outputs output = Outputs.LogFile;

        public enum Outputs
        {
            Console, //only console
            LogFileAndConsole,
            LogFile, //only file
            None
        }

        private StreamWriter outfile = null;
        private string logFileName = null;
        /// <summary>
        /// Numbers in file names are zero-padded to this width so that name order matches number
        /// order, e.g. log_00000009.txt sorts before log_00000010.txt.
        /// </summary>
        private const int sequenceLength = 8;		

        private string LOG_FILE_PREFIX = "log_";
        private string LOG_FILE_EXTENSION = ".txt";

        private string logDirectory = "logs";
        private string parentDirectory = "VelviraLogs";
        private string logPath = null;

        private string logFile = null;
        private string logFilePath = null;
        private long logFileSizeLimit = 409600; // 400KB
        private long logDirectorySizeLimit = 4194304; // 4MB

        /// <summary>
        /// Makes the start banner appear once per Logger instance, in the first file it writes to,
        /// not once per file.
        /// </summary>
        private bool hasWritten = false;
        private string StartupPath = null;
        /// <summary>
        /// Serialises writeLog so that rotation and appending by concurrent callers do not
        /// interleave.
        /// </summary>
        private Object lockObject = new Object();
        private bool hasInitialised = false;
        private string applicationVersion = null;

        public Logger()
        {
        }

        /// <summary>
        /// Limits are given in kilobytes and stored in bytes, e.g. 400 becomes 409600.
        /// </summary>
        public Logger(string logDirectory, long fileLimitInKilobytes, long directoryLimitInKilobytes, Outputs output)
        {
            this.output = output;
            logDirectorySizeLimit = directoryLimitInKilobytes * 1024;
            logFileSizeLimit = fileLimitInKilobytes * 1024;
            this.logDirectory = logDirectory;
        }

        public Logger(string logDirectory, long fileLimitInKilobytes, long directoryLimitInKilobytes)
        {
            logDirectorySizeLimit = directoryLimitInKilobytes * 1024;
            logFileSizeLimit = fileLimitInKilobytes * 1024;
            this.logDirectory = logDirectory;
        }

        public Logger(string logDirectory, long fileLimitInKilobytes)
        {
            logFileSizeLimit = fileLimitInKilobytes * 1024;
            this.logDirectory = logDirectory;
        }

        public Logger(string logDirectory)
        {
            this.logDirectory = logDirectory;
        }

        public void Write(object obj, string msg, Exception ex)
        {
            string className = null;
            // A null obj throws here; the exception is swallowed and the message is written
            // without a class prefix.
            try { className = obj.GetType().ToString(); }
            catch (Exception) { }

            if (className != null)
            {
                Write(className + "." + msg + " :: EXCEPTION: " + ex.Message + " :: " + ex.StackTrace);
            }
            else
            {
                Write(msg + " :: EXCEPTION: " + ex.Message + " :: " + ex.StackTrace);
            }
        }

        public void Write(object obj, string msg)
        {
            string className = null;
            try { className = obj.GetType().ToString(); }
            catch (Exception) { }

            if (className != null)
            {
                Write(className + "." + msg);
            }
            else
            {
                Write(msg);
            }
        }

        public void Write(string msg, Exception ex)
        {
            Write(msg + " :: EXCEPTION: " + ex.Message + " :: " + ex.StackTrace);
        }

        public void Write(string msg)
        {
            // Initialisation is lazy, so creating a Logger touches no disk; the folder is created
            // on the first Write.
            if (hasInitialised == false) Initialise();
            writeLog(msg);
        }

        private void Initialise()
        {
            string directory = Path.Combine(parentDirectory, logDirectory);

            if (StartupPath == null)
            {
                // CodeBase is a URI; after GetDirectoryName it starts with "file:\" on Windows and
                // with "file:" before "/dir" under Mono, which is cut off to leave a plain local path.
                StartupPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);

                string prefix = Path.DirectorySeparatorChar == '\\' ? "file:\\" : "file:";
                int index = StartupPath.IndexOf(prefix);
                if (index == 0)
                {
                    StartupPath = StartupPath.Substring(prefix.Length, StartupPath.Length - prefix.Length);
                }
            }

            logPath = Path.Combine(StartupPath, directory);

            if (Directory.Exists(logPath) == false)
            {
                Directory.CreateDirectory(logPath);
            }

            logFile = getLogFile();
            // getLogFile returns either a full path from Directory.GetFiles or a bare name.
            // Path.Combine keeps a rooted second argument as it is, so both cases give a usable
            // path.
            logFilePath = Path.Combine(logPath, logFile);

            if (applicationVersion == null)
            {
                applicationVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }

            hasInitialised = true;
        }

        private string getNextFile(string file)
        {
            if (file == null) return null;

            try
            {
                // LastIndexOf is used because the full path may contain "log_" in a folder name,
                // and only the file's own prefix counts. prefixPart keeps everything before the
                // number, including the directory.
                int prefixIndex = file.LastIndexOf(LOG_FILE_PREFIX);
                int dotIndex = file.LastIndexOf(LOG_FILE_EXTENSION);

                string prefixPart = file.Substring(0, prefixIndex + LOG_FILE_PREFIX.Length);
                string midPart = file.Substring(prefixIndex + LOG_FILE_PREFIX.Length, dotIndex - prefixIndex - LOG_FILE_PREFIX.Length);
                string suffixPart = file.Substring(dotIndex);

                if (suffixPart.Equals(LOG_FILE_EXTENSION) == false)
                {
                    return null; //we only accept .txt files
                }

                // Worked example: log_00000041.txt gives midPart 00000041, which parses to 41 and
                // becomes 42; six zeros of padding then give log_00000042.txt. Past eight digits
                // no padding is added and the name grows longer.
                int sequenceInt = int.Parse(midPart);
                sequenceInt++;

                midPart = sequenceInt.ToString();
                int numbersMissing = sequenceLength - midPart.Length;
                string zeroPrefix = "";
                if (numbersMissing > 0)
                {
                    zeroPrefix = new string('0', numbersMissing); 
                }

                return prefixPart + zeroPrefix + midPart + suffixPart;
            }
            catch (Exception)
            {
                // A missing ".txt" (Substring with -1), a non-numeric middle or a number above
                // int.MaxValue ends here and yields null.
                return null;
            }
        }

        private void writeLog(string msg)
        {
            lock (lockObject)
            {
                // Rotation is checked before every write, so a file can pass its limit by at most
                // one message.
                checkFileLimit(logFilePath);

                try
                {
                    appendLog(msg);
                }
                catch (Exception)
                {
                    try
                    {                
                        // If the append fails, the logger moves to the next number and tries once
                        // more. If the retry also fails, or getNextFile gave null so Path.Combine
                        // throws, the message is dropped silently.
                        logFile = getNextFile(logFile);
                        setCurrentLogFile(logFile);
                        appendLog(msg);
                    }
                    catch (Exception)
                    {
                    }
                }
            }//end lock
        }

        private void appendLog(string msg)
        {
            bool toFile = false;
            bool toConsole = false;

            switch (output)
            {
                case Outputs.Console:
                    toConsole = true;
                    break;
                case Outputs.LogFileAndConsole:
                    toFile = true;
                    toConsole = true;
                    break;
                case Outputs.LogFile:
                    toFile = true;
                    break;
                // Outputs.None leaves before the timestamp is built, so nothing is written
                // anywhere.
                case Outputs.None:
                    return;
            }

            // FORMAT_DATE_TIME does not pad the hour, minute or second, so single digits appear as
            // e.g. 9:5:7.
            string logMsg = DateTimeUtil.getCurrentDateTime() + " " + msg;

            if (toFile == true)
            {
                // The file is opened and closed for every message, also when a write fails, so no
                // handle is held between writes.
                using (StreamWriter sw = new StreamWriter(new FileStream(logFilePath, FileMode.Append), Encoding.UTF8))
                {
                    if (hasWritten == false)
                    {
                        hasWritten = true;

                        string startLog = "********** "
                                            + "STARTED ON " + DateTimeUtil.getCurrentDateTime()
                                            + " RELEASE: " + applicationVersion
                                            + " **********";

                        sw.Write(startLog + "\n\n");
                    }

                    // Each entry is followed by a blank line and uses "\n" line ends.
                    sw.Write(logMsg + "\n\n");
                }
            }

            // The console line comes after the file write. A failed open therefore skips it, and
            // the message is printed only if the retry in writeLog succeeds.
            if (toConsole == true)
            {
                Console.WriteLine(logMsg);
            }
        }

        private void setCurrentLogFile(string file)
        {
            logFile = file;
            logFilePath = Path.Combine(logPath, logFile);
        }

        private string getLogFile()
        {
            string[] allFiles = IOUtil.GetFilesFromDirectory(logPath, LOG_FILE_PREFIX+"*" + LOG_FILE_EXTENSION, IOUtil.FileSortedBy.NAME);
            int length = allFiles.Length;

            // Scans from the end of the name-sorted list and takes the first name whose number parses;
            // with no match it starts at log_00000000.txt.
            for (int j = length - 1; j >= 0; j--)
            {
                string file = allFiles[j];
                string nextFile = getNextFile(file);

                // getNextFile is used here only to test that the name carries a valid number. The
                // found file itself is returned, so writing continues in it.
                if (nextFile != null)
                {
                    return file;
                }
            }

            string zeroSequence = new string('0', sequenceLength);
            return LOG_FILE_PREFIX + zeroSequence + LOG_FILE_EXTENSION;
        }

        private void checkFileLimit(string file)
        {
            FileInfo fileInfo = new FileInfo(file);
            // A missing file is not rotated; FileMode.Append in appendLog creates it.
            if (fileInfo.Exists == true)
            {
                long fileLen = fileInfo.Length;

                // A file exactly at the limit already counts as full.
                if (fileLen >= logFileSizeLimit)
                {
                    // The folder is trimmed before switching files, and the full current file
                    // still counts toward the total.
                    checkDirectorySizeLimit();
                    logFile = getNextFile(logFile);
                    logFilePath = Path.Combine(logPath, logFile);
                }
            }
        }

        private void checkDirectorySizeLimit()
        {
            string[] files = IOUtil.GetFilesFromDirectory(logPath, LOG_FILE_PREFIX + "*" + LOG_FILE_EXTENSION, IOUtil.FileSortedBy.NAME);

            long totalFileSize = 0;

            foreach (string file in files)
            {
                FileInfo fileInfo = new FileInfo(file);
                totalFileSize += fileInfo.Length;
            }

            // Each pass deletes the first name in sort order, which is the lowest and oldest
            // number, then recounts. It repeats until the total fits or a delete throws. With
            // Common's 400 KB files and 50,000 KB cap, about 125 files are kept.
            if (totalFileSize > logDirectorySizeLimit)
            {
                try
                {
                    File.Delete(files[0]);
                    checkDirectorySizeLimit();
                }
                catch (Exception)
                {
                }
            }
        }

        private class DateTimeUtil
        {
            public const string FORMAT_TIME = "H:m:s";
            public const string FORMAT_DATE = "yyyy-MM-dd";
            public const string FORMAT_DATE_SHORT = "MM-dd";
            public const string FORMAT_DATE_TIME = "yyyy-MM-dd H:m:s";
            public const string FORMAT_DATE_TIME_FOR_DISPLAY = "dd/MM/yyyy HH:mm:ss";

            /// <summary>
            /// Takes the calendar day from sDate and the clock time from sTime. Both must match
            /// their exact formats, or ParseExact throws FormatException.
            /// </summary>
            public static DateTime toDateTime(string sDate, string sTime)
            {
                DateTime dateDate = toDate(sDate);
                DateTime dateTime = toTime(sTime);

                DateTime result = new DateTime(dateDate.Year, dateDate.Month, dateDate.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);

                return result;
            }

            public static DateTime toTime(string time)
            {
                time = time.Trim();
                IFormatProvider culture = new System.Globalization.CultureInfo("en-AU", true);

                // "H:m:s" accepts unpadded parts such as "7:5:3" as well as "07:05:03".
                return DateTime.ParseExact(time, FORMAT_TIME, culture);
            }

            public static DateTime toDate(string date)
            {
                date = date.Trim();
                IFormatProvider culture = new System.Globalization.CultureInfo("en-AU", true);

                return DateTime.ParseExact(date, FORMAT_DATE, culture);
            }

            public static string toTimeString(DateTime time)
            {
                return time.ToString(FORMAT_TIME);
            }

            public static string toDateString(DateTime date)
            {
                return date.ToString(FORMAT_DATE);
            }

            public static string getTwoMonthsFromNow()
            {
                DateTime today = DateTime.Now;
                // Gives the date two months before today; AddMonths clamps the day, so the 31st
                // falls back to that month's last day.
                DateTime twoMonths = today.AddMonths(-2);

                return twoMonths.ToString(FORMAT_DATE);
            }

            public static string getCurrentDateTime()
            {
                return DateTime.Now.ToString(FORMAT_DATE_TIME);
            }

        }//end DateTimeUtil

        private class IOUtil
        {
            public class FileSortedBy
            {
                public const string NAME = "NAME";
            }

            public class StringComparer : System.Collections.Generic.IComparer<string>
            {
                public int Compare(string x, string y)
                {
                    // With fixed-width zero-padded numbers, this plain string comparison gives
                    // numeric order for log names.
                    return x.CompareTo(y);
                }
            }

            internal static string[] GetFilesFromDirectory(string path, string searchPattern, string sortedBy)
            {
                string[] files = null;
                try
                {
                    // GetFiles returns full paths, which callers pass on to FileInfo, File.Delete
                    // and getNextFile.
                    files = Directory.GetFiles(path, searchPattern);

                    // Sorting is skipped for any key other than "NAME", which is matched in any
                    // letter case.
                    if (sortedBy.Equals(FileSortedBy.NAME, StringComparison.OrdinalIgnoreCase))
                    {
                        StringComparer comparer = new StringComparer();
                        Array.Sort(files, comparer);
                    }
                }
                catch (Exception)
                {
                }
                // Returns null when the directory cannot be listed, because the exception is
                // swallowed.
                return files;
            }

        }//end IOUtil

    }

}
