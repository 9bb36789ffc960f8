/*
 * Reads and refreshes option lists kept as one-item-per-line files named key + ".txt".
 * GetListItems prefers the user's copy and falls back to the program's copy. UpdateListInfo
 * overwrites the user's copies with the program's.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// 選択肢の一覧 ("HHZ_GYOSYU" など、1行1項目の UTF-8 のテキスト)。
    /// 利用者の一覧は設定のフォルダの List に、プログラムの一覧はプログラムのフォルダの List にあります。
    /// </summary>
    public static class ListManager
    {
        private const string FOLDER = "List";

        private static string _MasterFolder;

        /// <summary>
        /// プログラムの一覧のフォルダ (既定はプログラムのフォルダの List)
        /// </summary>
        public static string MasterFolder
        {
            // Setting null or an empty string restores the default folder under the program's
            // startup folder.
            get { return string.IsNullOrEmpty(_MasterFolder) ? Path.Combine(Application.StartupPath, FOLDER) : _MasterFolder; }
            set { _MasterFolder = value; }
        }

        /// <summary>
        /// 利用者の一覧のフォルダ
        /// </summary>
        public static string UserFolder
        {
            get { return Path.Combine(ConfigManager.ConfigFolder, FOLDER); }
        }

        /// <summary>
        /// 一覧 listKeys_ を、プログラムの一覧で置き換えます (プログラムに一覧がないものはそのまま)。
        /// </summary>
        public static void UpdateListInfo(string[] listKeys_)
        {
            foreach (string key in listKeys_)
            {
                string master = Path.Combine(MasterFolder, key + ".txt");
                // Keys with no program file are skipped, so any existing user copy is kept.
                if (!File.Exists(master))
                {
                    continue;
                }
                // The user folder is created only when a file is about to be copied, and the true
                // flag overwrites an existing user copy.
                Directory.CreateDirectory(UserFolder);
                File.Copy(master, Path.Combine(UserFolder, key + ".txt"), true);
            }
        }

        /// <summary>
        /// 一覧 listKey_ の項目 (利用者の一覧、なければプログラムの一覧、どちらもなければ空)
        /// </summary>
        public static string[] GetListItems(string listKey_)
        {
            // Once a user file exists, the program file is never read, even if the user file holds
            // only blank lines.
            foreach (string folder in new string[] { UserFolder, MasterFolder })
            {
                string path = Path.Combine(folder, listKey_ + ".txt");
                if (File.Exists(path))
                {
                    List<string> items = new List<string>();
                    foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                    {
                        // Blank lines are dropped and kept lines are trimmed, so "  a  " yields
                        // "a".
                        if (line.Trim().Length > 0)
                        {
                            items.Add(line.Trim());
                        }
                    }
                    return items.ToArray();
                }
            }
            // When neither file exists, the result is an empty array, never null.
            return new string[0];
        }
    }
}
