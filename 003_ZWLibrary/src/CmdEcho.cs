namespace ZWLibrary
{
	/// <summary>
	/// Wraps around “CMDECHO” variable.
	/// This command allows the ZWCAD GetString, GetKeyword, and Command functions to echo prompts and input.
	/// </summary>
	internal class CmdEcho
	{
		static string _NAME = "CMDECHO";
		int _mem;
		internal CmdEcho()
		{
			// The value at construction is remembered so Restore can put it back after Off or On.
			_mem = Get();
		}

		int Get() 
		{
			return new ZWVariable(_NAME).GetAsInt();
		}

		internal void Restore()
		{
			Set(_mem);
		}
		
		void Set(int val) 
		{
			new ZWVariable(_NAME).Set(val);
		}
		internal void Off() 
		{
			Set(0);
		}
		internal void On() 
		{
			Set(1);
		}
	}
}
