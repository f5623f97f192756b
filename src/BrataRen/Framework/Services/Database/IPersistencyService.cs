namespace BrataRen.Framework.Services.Database
{
	/// <summary>
	/// Local key/value storage of the app. Setters take i_saveNow: true writes the store to disk at
	/// once, false leaves it for the next save.
	/// </summary>
	public interface IPersistencyService
	{
		bool HasKey(string i_key);

		bool GetBool(string i_key, bool i_defaultValue = false);
		void SetBool(string i_key, bool i_value, bool i_saveNow = true);

		int GetInt(string i_key, int i_defaultValue = 0);
		void SetInt(string i_key, int i_value, bool i_saveNow = true);

		string GetString(string i_key, string i_defaultValue = "");
		void SetString(string i_key, string i_value, bool i_saveNow = true);
	}
}
