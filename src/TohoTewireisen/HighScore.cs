/*
 * Keeps the high score as a string in static fields and stores it as the first line of a file in
 * the application's isolated storage. ReadHighScore must run first, as the App constructor does:
 * it is what sets the storage flag, and it falls back to the default score when the file is empty
 * or storage fails. WriteOutHighScore writes to the file only while that flag is set; otherwise it
 * keeps the value in memory.
 */
using System.IO;
using System.IO.IsolatedStorage;

namespace TohoTewireisen
{
    public class HighScore
    {
        private const string DefaultValue = "60";
        private static string dummy = DefaultValue;
        /// <summary>
        /// Starts false, so writes stay in memory until ReadHighScore has opened the file.
        /// </summary>
        private static bool IsIsolatedStorageEnabled = false;
        public static readonly string _fileName = "TohoTewireisen_highscore.txt";
        public static string _highestScore = null;

        //ハイスコアを書き出す
        public static void WriteOutHighScore()
        {
            if (IsIsolatedStorageEnabled)
            {
                using (IsolatedStorageFile isoStoreFile = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    // FileMode.Create truncates an existing file, so each write replaces the
                    // stored score with one line.
                    using (IsolatedStorageFileStream isoStoreFileStream = new IsolatedStorageFileStream(_fileName, System.IO.FileMode.Create, isoStoreFile))
                    {
                        using (StreamWriter writer = new StreamWriter(isoStoreFileStream))
                        {
                            writer.WriteLine(_highestScore);
                        }
                    }
                }
            }
            else
            {
                dummy = _highestScore;
            }
        }

        //ハイスコアを読み込み
        public static string ReadHighScore()
        {
            try
            {
                // Set before opening; any failure below resets it to false. On a first run the
                // file is created empty.
                IsIsolatedStorageEnabled = true;
                using (IsolatedStorageFile isolatedStoreFile = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    using (IsolatedStorageFileStream isolatedStoreFileStream = new IsolatedStorageFileStream(_fileName, System.IO.FileMode.OpenOrCreate, isolatedStoreFile))
                    {
                        using (StreamReader reader = new StreamReader(isolatedStoreFileStream))
                        {
                            // Only the first line is read; null means the file is empty.
                            string result = reader.ReadLine();
                            if (result != null)
                            {
                                _highestScore = result;
                            }
                            else
                            {
                                _highestScore = DefaultValue;
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any failure, including failure to reach the storage itself, turns off file
                // writes and uses the default.
                IsIsolatedStorageEnabled = false;
                _highestScore = DefaultValue;
            }
            return _highestScore;
        }
    }
}
