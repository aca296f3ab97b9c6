/*
 * Finds the folder that holds the running assembly, and reads a text file into one string.
 * getProgramPath turns the assembly's CodeBase URI into a plain directory path. LoadFile reads a
 * file line by line and joins the lines again.
 */
namespace PB50
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;

    internal class IOUtil
    {
        /// <summary>
        /// Removes the "file:\" (Windows) or "file:" (Mono) left from the CodeBase URI so the result
        /// is a plain absolute directory path.
        /// </summary>
        public static string getProgramPath()
        {
            string aPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);

            string prefix = Path.DirectorySeparatorChar == '\\' ? "file:\\" : "file:";
            // Only a prefix at position 0 is removed; the same text later in the path is left
            // alone.
            int index = aPath.IndexOf(prefix);
            if (index == 0)
            {
                aPath = aPath.Substring(prefix.Length, aPath.Length - prefix.Length);
            }
            return aPath;
        }

        public static string LoadFile(FileInfo file)
        {
            StringBuilder sBuilder = new StringBuilder();
            StreamReader fileReader = new StreamReader(file.FullName);
            string aLine = null;

            // Each line gets "\r\n" whatever line ends the file used, so a last line without a
            // terminator gains one, and an empty file gives an empty string.
            while ((aLine = fileReader.ReadLine()) != null)
            {
                sBuilder.Append(aLine);
                sBuilder.Append("\r\n");
            }

            fileReader.Close();


            return sBuilder.ToString();
        }
    }
}
