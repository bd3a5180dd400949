/*
 * Plain data holder for a command string and its type code, with no validation.
 */
namespace OptionManagement
{
	public class CfgDvDRCommand
	{
		private string _strCommand;		private uint _uiType;
		
		public string strCommand { get {return _strCommand;} set {_strCommand = value;} }		
		public uint uiType { get {return _uiType;} set {_uiType = value;} }
	}
}
