/*
 * Records successful configuration changes as a list of change records, on top of the inherited
 * option manager. The email-profile and send/receive methods hide the base versions with new. Each
 * one looks up the current value, calls the base method, and only after that call succeeds appends
 * an OptionManagerEventArgs. The record holds an operation code, a data-type code and the before
 * and after objects. Callers read the list through arrEvent and empty it with ClearEvent or
 * Initialize. Because these methods hide rather than override, calls made through a reference
 * typed as the base class skip the recording.
 */
using System;
using System.Collections;
using System.Xml;

using Common;

namespace OptionManagement
{
	public class CacheOptionManager : IOptionManager
	{
		/// <summary>
		/// Grows by one entry per successful change, in call order; nothing here removes entries
		/// except ClearEvent.
		/// </summary>
		private ArrayList arrEvent_ = new ArrayList();

//-------------------------------------------------------------
		public XmlDocument odProfile
        {
			// Returns null until profile data has been assigned through the setter below.
			get
			{
				if ( odProfileData == null)
				{
					return null;
				}						
				return(odProfileData.XML);
			}
			// Only the first assignment builds profile data; later ones are ignored until
			// DelOdProfileData sets it back to null.
			set
			{
				if ( odProfileData == null)
				{
					odProfileData=new OdProfileData(value);
				}
			}
		}

        public void DelOdProfileData()
        {
			odProfileData = null;
		}

		public void SetOdDefaultData(XmlDocument xmlDoc)
        {			
			// Set-once like the odProfile setter: once built, nothing in this class replaces it.
			if(this.odDefaultData==null)
			{
				this.odDefaultData = new OdDefaultData(xmlDoc);
			}
		}

        public void Initialize(uint uiModelType, ModuleType emSystem)
        {
			uiModelType_ = uiModelType;
			emSysMode_ = emSystem;
			// Discards records left from before, so the list holds only changes made after
			// initialization.
			this.ClearEvent();
		}

		public void ClearEvent()
        {
			arrEvent_.Clear();
		}

		public ArrayList arrEvent
        {
			get
			{
				// Returns the live field, so callers see entries added later and their own changes
				// to the list affect it.
				return arrEvent_;
			}
		}

		public new Return AddCfgMfEmailProfile(CfgMfEmailProfile clsObj)
		{
			Return retResult = base.AddCfgMfEmailProfile(clsObj);
			// Any base result other than retSuccess is passed back unchanged and nothing is
			// recorded.
			if (retResult != Return.retSuccess)
			{
				return retResult;
			}

			OptionManagerEventArgs clsEventArgs = new OptionManagerEventArgs();
			clsEventArgs.uiOperation = 2;
			clsEventArgs.uiDataType = 2;
			clsEventArgs.clsPreObj = null;
			clsEventArgs.clsPostObj = clsObj;
			arrEvent_.Add(clsEventArgs);

			return Return.retSuccess;
		}

		public new Return RemoveCfgMfEmailProfile(UInt32 uiId)
		{
			CfgMfEmailProfile clsObj;
			// The stored profile is fetched before removal so the record can carry it as the
			// before object; an unknown id stops here with retError.
			if (GetCfgMfEmailProfile(uiId, out clsObj) == Return.retError)
			{
				return Return.retError;
			}

			// Only retError aborts; any other return from the base is treated as success and
			// recorded.
			if (base.RemoveCfgMfEmailProfile(uiId) == Return.retError)
			{
				return Return.retError;
			}

			OptionManagerEventArgs clsEventArgs = new OptionManagerEventArgs();
			clsEventArgs.uiOperation = 3;
			clsEventArgs.uiDataType = 2;
			clsEventArgs.clsPreObj = clsObj;
			clsEventArgs.clsPostObj = null;
			arrEvent_.Add(clsEventArgs);

			return Return.retSuccess;

		}

		public new Return SetCfgMfEmailProfile(CfgMfEmailProfile clsObj)
		{
			CfgMfEmailProfile clsPreObj;
			// The before object is looked up by the new object's uiProfileId, so that id decides
			// which stored profile the record says was replaced.
			if (GetCfgMfEmailProfile(clsObj.uiProfileId, out clsPreObj) == Return.retError)
			{
				return Return.retError;
			}

			if (base.SetCfgMfEmailProfile(clsObj) == Return.retError)
			{
				return Return.retError;
			}

			OptionManagerEventArgs clsEventArgs = new OptionManagerEventArgs();
			clsEventArgs.uiOperation = 1;
			clsEventArgs.uiDataType = 2;
			clsEventArgs.clsPreObj = clsPreObj;
			clsEventArgs.clsPostObj = clsObj;
			arrEvent_.Add(clsEventArgs);

			return Return.retSuccess;
		}

		public new Return SetCfgMfSendReceive(CfgMfSendReceive clsObj)
		{
			CfgMfSendReceive clsPreObj;
			// The send/receive settings are fetched without an id, as a single object, and
			// recorded with data-type code 4 instead of 2.
			if (GetCfgMfSendReceive(out clsPreObj) == Return.retError)
			{
				return Return.retError;
			}

			if (base.SetCfgMfSendReceive(clsObj) == Return.retError)
			{
				return Return.retError;
			}

			OptionManagerEventArgs clsEventArgs = new OptionManagerEventArgs();
			clsEventArgs.uiOperation = 1;
			clsEventArgs.uiDataType = 4;
			clsEventArgs.clsPreObj = clsPreObj;
			clsEventArgs.clsPostObj = clsObj;
			arrEvent_.Add(clsEventArgs);

			return Return.retSuccess;
		}

	} // end of public class CacheOptionManager : IOptionManager
} // end of namespace OptionManagement
