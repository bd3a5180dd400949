/*
 * Plain data holder pairing a button code with a function code, without validation.
 */
namespace OptionManagement
{
    public class CfgDvButton
    {
		private uint _uiButton;		
		private uint _uiFunction;
      
		public uint uiButton { get { return _uiButton; } set { _uiButton = value; } }
		public uint uiFunction { get { return _uiFunction; } set { _uiFunction = value; } }
	}
}
