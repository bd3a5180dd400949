/*
 * Plain data holder for one button assignment: an id, shift and ctrl values, a feature name and a
 * command code. Each is a pass-through property over a private field, with no validation.
 */
using System.Collections;

namespace OptionManagement
{
	public class CfgDvButtonAssign
	{
		private uint _uiId;		
		private uint _uiShift;		
		private uint _uiCtrl;		
		private string _strFeatureName;		
		private uint _uiCommand;		
		private ArrayList _arrCommand = new ArrayList();		
		
		public uint uiId { get {return _uiId;} set {_uiId = value;} }		
		public uint uiShift { get {return _uiShift;} set {_uiShift = value;} }		
		public uint uiCtrl { get {return _uiCtrl;} set {_uiCtrl = value;} }		
		public string strFeatureName { get {return _strFeatureName;} set {_strFeatureName = value;} }		
		public uint uiCommand { get {return _uiCommand;} set {_uiCommand = value;} }		
	}


}
