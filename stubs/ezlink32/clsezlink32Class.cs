// Stand-in for the licence component ezlink32 (a COM library that is not to be had here).
// It decrypts nothing and always refuses: its answer never splits into "true",
// so no licence key passes the check.
namespace ezlink32
{
	/// <summary>
	/// Stand-in for the licence component's class; refuses every key.
	/// </summary>
	public class clsezlink32Class
	{
		/// <summary>
		/// Answers the refusal for every key.
		/// </summary>
		public string QuickDecrypt(object objKey)
		{
			return "false";
		}
	}
}
