/*
 * Wraps System.IO calls for the client's file handling. AppendBytesToFile carries the error and
 * operation logs written by ExamLauncher, and MoveFile carries the update-file swap in
 * ReplaceUpdateFile.
 */
using System.IO;

namespace ExamClient.Logging
{
	internal class FileHelper
	{
		public static void CreateDirectory(string path)
		{
			Directory.CreateDirectory(path);
		}

		private static bool IsPathValid(string path)
		{
			return true;
		}

		public static bool FileExists(string path)
		{
			return File.Exists(path);
		}

		public static void WriteBytesToFile(string directory, string fileName, byte[] data)
		{
		}

		public static void AppendBytesToFile(string directory, string fileName, byte[] data)
		{
			// FileMode.Append creates the file when it is missing, but not its folder.
			// FileShare.ReadWrite lets other readers or writers keep the log open meanwhile.
			using (FileStream stream = new FileStream(Path.Combine(directory, fileName), FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
			{
				stream.Write(data, 0, data.Length);
			}
		}

		public static void CopyFile(string sourcePath, string targetDirectory, string fileName)
		{
		}

		/// <summary>
		/// Replaces the file of that name in targetDirectory.
		/// </summary>
		public static void MoveFile(string sourcePath, string targetDirectory, string fileName)
		{
			string targetPath = Path.Combine(targetDirectory, fileName);
			// File.Delete does nothing when the target is absent, so the move also works the first
			// time; File.Move would throw if the target still existed.
			File.Delete(targetPath);
			File.Move(sourcePath, targetPath);
		}

		public static void WriteTextToFile(string path, string text)
		{
		}
	}
}
