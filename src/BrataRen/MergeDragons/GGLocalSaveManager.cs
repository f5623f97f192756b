using System.Collections.Generic;
using System.IO;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// Reads and writes save files (text, by path relative to the save directory) on the device.
	/// </summary>
	public class GGLocalSaveManager
	{
		private readonly GGSaveDirectory m_directory;

		public GGLocalSaveManager(GGSaveDirectory i_directory)
		{
			m_directory = i_directory;
		}

		private string FullPath(string i_fileName)
		{
			return Path.Combine(m_directory.FullPath, i_fileName);
		}

		/// <summary>
		/// Written to a temporary file first and then moved over the old one, so a save cut short
		/// never leaves a half-written file.
		/// </summary>
		public void Write(string i_fileName, string i_text)
		{
			string path = FullPath(i_fileName);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path + ".tmp", i_text);
			File.Move(path + ".tmp", path, true);
		}

		/// <summary>
		/// The file's text, or null when there is no such file.
		/// </summary>
		public string Read(string i_fileName)
		{
			string path = FullPath(i_fileName);
			return File.Exists(path) ? File.ReadAllText(path) : null;
		}

		public void Delete(string i_fileName)
		{
			string path = FullPath(i_fileName);
			if (File.Exists(path))
			{
				File.Delete(path);
			}
		}

		/// <summary>
		/// Every save file, by its path relative to the save directory ('/' separated).
		/// </summary>
		public Dictionary<string, string> ReadAll()
		{
			Dictionary<string, string> files = new Dictionary<string, string>();
			if (Directory.Exists(m_directory.FullPath))
			{
				foreach (string path in Directory.GetFiles(m_directory.FullPath, "*.json", SearchOption.AllDirectories))
				{
					files[Path.GetRelativePath(m_directory.FullPath, path).Replace('\\', '/')] = File.ReadAllText(path);
				}
			}
			return files;
		}

		/// <summary>
		/// Replaces every save file with the given ones.
		/// </summary>
		public void ReplaceAll(Dictionary<string, string> i_files)
		{
			DeleteAll();
			foreach (KeyValuePair<string, string> file in i_files)
			{
				Write(file.Key, file.Value);
			}
		}

		public void DeleteAll()
		{
			if (Directory.Exists(m_directory.FullPath))
			{
				Directory.Delete(m_directory.FullPath, true);
			}
			Directory.CreateDirectory(m_directory.FullPath);
		}
	}
}
