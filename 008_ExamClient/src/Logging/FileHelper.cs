namespace ExamClient.Logging
{
	/// <summary>
	/// Static file helpers. Most take a directory and a file name separately rather than one
	/// combined path.
	/// </summary>
	internal class FileHelper
	{
		public static void CreateDirectory(string path)
		{
		}

		private static bool IsPathValid(string path)
		{
			return true;
		}

		public static bool FileExists(string path)
		{
			return true;
		}

		/// <summary>
		/// WriteBytesToFile and AppendBytesToFile share the same parameters. Their names mark
		/// overwrite versus append.
		/// </summary>
		public static void WriteBytesToFile(string directory, string fileName, byte[] data)
		{
		}

		public static void AppendBytesToFile(string directory, string fileName, byte[] data)
		{
		}

		public static void CopyFile(string sourcePath, string targetDirectory, string fileName)
		{
		}

		public static void MoveFile(string sourcePath, string targetDirectory, string fileName)
		{
		}

		public static void WriteTextToFile(string path, string text)
		{
		}
	}
}
