/*
 * Static helpers that work on folders through System.IO: counting and listing the .jpg files
 * directly inside a folder, listing its immediate subfolders, copying a folder tree into another
 * folder, and deleting a folder with everything under it. The methods don't call each other;
 * BackupDirectory and DeleteDirectory each recurse into themselves for subfolders. Each method
 * handles failure its own way: the .jpg helpers turn any exception into 0 or null,
 * GetSubDirectories returns null for a missing folder, and DeleteDirectory shows the exception in
 * a message box and returns -2.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;

namespace FileHelpers
{
    class DirectoryHelper
    {
        /// <summary>  
        /// 判断文件夹中文件数量
        /// </summary>  
        /// <param name="path">文件路径</param>  
        /// <returns>文件数</returns>  
        public static int CountJpgFiles(string path)
        {
            // The full names are gathered only so their count can be returned. Any exception while
            // reading the folder (bad path, missing folder, no access) gives 0, so 0 means either
            // no .jpg files or an unreadable folder.
            List<string> fileList = new List<string>();
            try
            {
                DirectoryInfo directory = new DirectoryInfo(path);
                // The "*.jpg" search covers only the top folder, not its subfolders.
                foreach (FileInfo fileInfo in directory.GetFiles("*.jpg"))
                {
                    fileList.Add(fileInfo.FullName);
                }
            }
            catch (System.Exception)
            {
                return 0;
            }

            return fileList.Count;
        }
        /// <summary>
        /// 备份文件目录
        /// </summary>
        /// <param name="srcPath">原始文件路径</param>
        /// <param name="desPath">目标文件夹</param>
        public static void BackupDirectory(string srcPath, string desPath)
        {
            // A missing source folder is created, so the copy below finds nothing in it and only
            // makes the empty target folder.
            if (!System.IO.Directory.Exists(srcPath))
            {
                System.IO.Directory.CreateDirectory(srcPath);
            }

            //获取路径的二级目录
            string name = srcPath.Substring(srcPath.LastIndexOf(@"\") + 1, srcPath.Length - srcPath.LastIndexOf(@"\") - 1);
            // The name is the text after the last backslash of srcPath, so "D:\Photos\Trip" is
            // copied into desPath\Trip. If srcPath ends with a backslash, the name is empty and
            // the contents go straight into desPath.
            if(!System.IO.Directory.Exists(desPath + @"\" + name))
            {
                System.IO.Directory.CreateDirectory(desPath + @"\" + name);
            }
            //1、备份文件
            string[] files = System.IO.Directory.GetFiles(srcPath);
            for (int i = 0; i < files.Length; i++)
            {
                // n is the file name after the last backslash. Passing true to Copy overwrites a
                // file of the same name that is already in the target.
                string n = files[i].Substring(files[i].LastIndexOf(@"\") + 1, files[i].Length - files[i].LastIndexOf(@"\") - 1);
                System.IO.File.Copy(files[i], desPath + @"\" + name + @"\" + n, true);
            }

            //2、再备份子文件夹
            System.IO.DirectoryInfo theFolder = new DirectoryInfo(srcPath);

            DirectoryInfo[] dirInfo = theFolder.GetDirectories();

            for (int i = 0; i < dirInfo.Length; i++)
            {

                // Each subfolder is copied with desPath\name as its new target, so the tree is
                // rebuilt one level deeper on each call: srcPath\a lands in desPath\name\a.
                string theFolderName = srcPath + @"\" + dirInfo[i].ToString();
                BackupDirectory(theFolderName, desPath + @"\" + name); //递归调用
            }

        }
        /// <summary>
        /// 枚举目录下的目录信息
        /// </summary>
        /// <param name="path">目录路径</param>
        /// <returns></returns>
        public static List<string> GetSubDirectories(string path)
        {
            if (!Directory.Exists(path))
            {
                // A missing folder gives null rather than an empty list, so callers must check for
                // null.
                return null;
            }

            // Returns full paths of the immediate subfolders only.
            return Directory.GetDirectories(path, "*.*", SearchOption.TopDirectoryOnly).ToList();
        }
        /// <summary>  
        /// 枚举目录下的文件信息
        /// </summary>  
        /// <param name="path">文件路径</param>  
        /// <returns>文件信息</returns>  
        public static List<string> GetJpgFiles(string path)
        {
            // Works like CountJpgFiles but returns the list. Any exception gives null, while a
            // readable folder with no .jpg files gives an empty list.
            List<string> fileList = new List<string>();
            try
            {
                DirectoryInfo directory = new DirectoryInfo(path);
                foreach (FileInfo fileInfo in directory.GetFiles("*.jpg"))
                {
                    fileList.Add(fileInfo.FullName);
                }
            }
            catch
            {
                return null;
            }

            return fileList;
        }
        /// <summary>
        /// 删除目录下所有文件
        /// </summary>
        /// <param name="srcPath">路径</param>
        /// <returns>成功 0，失败 -2</returns>
        public static int DeleteDirectory(string srcPath)
        {
            // Unless this level throws, iRet ends as the result of the last subfolder call, or 0
            // if there are no subfolders.
            int iRet = 0;
            try
            {
                // A trailing separator is added so that srcPath plus an entry name below forms a
                // full path. An empty or null srcPath throws here and falls into the catch.
                if (srcPath[srcPath.Length - 1] != Path.DirectorySeparatorChar)
                    srcPath += Path.DirectorySeparatorChar;

                string[] filesList = Directory.GetFileSystemEntries(srcPath);
                foreach (string file in filesList)
                {
                    // Subfolders are deleted by recursion. Files get their attributes reset to
                    // Normal first so that read-only files can be deleted.
                    if (Directory.Exists(file))
                    {
                        FileInfo fileInfo = new FileInfo(file);
                        if (fileInfo.Attributes.ToString().IndexOf("ReadOnly") != -1)
                            fileInfo.Attributes = FileAttributes.Normal;

                        iRet = DeleteDirectory(srcPath + Path.GetFileName(file));
                    }
                    else
                    {
                        File.SetAttributes(srcPath + Path.GetFileName(file), FileAttributes.Normal);
                        File.Delete(srcPath + Path.GetFileName(file));                         
                    }

                }

                // Each call waits half a second, so a tree of four folders waits two seconds in
                // total. The recursive Delete then removes the folder itself and anything still
                // left inside it.
                Thread.Sleep(500);

                Directory.Delete(srcPath, true);
            }
            catch (System.Exception ex)
            {
                // Any failure at this level shows the full exception text and returns -2.
                MessageBox.Show(ex.ToString());

                iRet = -2;
            }

            return iRet;
        }
    }
}
