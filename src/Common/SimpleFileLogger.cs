/*
 * Writes UTF-16 text lines to a file in persistent storage, flushing after every line so the file
 * stays current until Close releases it.
 */
#region

using System.IO;
using System.Text;
using UnityEngine;

#endregion

namespace Common
{
    public class SimpleFileLogger
    {
        public static int LogCount = 0;
        private FileStream _fs;
        private StreamWriter _writer;

        public SimpleFileLogger(string fileName)
        {
            // With fileName "game" and a LogCount of 2, this creates game_2.txt and replaces any
            // existing file of that name.
            _fs = new FileStream(
                Application.persistentDataPath
                + $"/{fileName}"
                + string.Format("_{0}.txt", LogCount),
                FileMode.Create);
            _writer = new StreamWriter(_fs, Encoding.Unicode);
            LogCount++;
        }

        public void Close()
        {
            _writer.Flush();
            _writer.Close();
            _fs.Close();
        }

        public void Write(string log)
        {
            _writer.WriteLine(log);
            _writer.Flush();
        }
    }
}
