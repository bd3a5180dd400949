/*
 * Holds foot pedal and hands-free settings for a device, and converts values between the
 * OlyAudComLib enums and this code's FunctionID and Country types. The converters that read from a
 * byte fall back to FunctionID.UnSupport for any byte they do not match. The converters that write
 * back to the library throw for any FunctionID they do not cover, so a round trip works only for
 * recognised values. The destination converter maps four library destinations by name and casts
 * any other value straight across. Clone is a memberwise copy.
 */
using System;

namespace DSS.DeviceOperation
{
	public class FootPedalSetting : ICloneable
	{
		/// <summary>
		/// Cycle of the foot pedal mode(Defaut value is earphone's)
		/// </summary>
		public FunctionID footPedalModeSetting; // M-Hookの時は値は変更しないが、Lockの情報を取得する為に出力する

		/// <summary>
		/// Explain of footPedalModeSetting's lock setting.
		/// </summary>
		public LockSetting footPedalModeLockSetting; // M-Hookの時は値は変更しないが、Lockの情報を取得する為に出力する

		/// <summary>
		/// Explain of footPedalModeSetting's operation of hands free.
		/// </summary>
		public FootSwitchOperationType operationType = FootSwitchOperationType.UnSupport;

		public OnOffSetting microphoneMode;

		/// <summary>
		/// Each of these four fields holds a FunctionID; passing one that ToOaHandsFreeFunctionID
		/// does not list, such as UnSupport, makes that converter throw.
		/// </summary>
		public FunctionID functionAtFF;

		public FunctionID functionAtListen;

		public FunctionID functionAtREW;

		public FunctionID functionAtTOP;


		/// <summary>
		/// Backing field for DeviceDestination; ToFootPedalModeDestination produces Country values
		/// of this kind from a raw destination byte.
		/// </summary>
		private Country deviceDestination;

		/// <summary>
		/// GetDeviceInformationから値をいれる
		/// </summary>
		public Country DeviceDestination
		{
			get { return deviceDestination; }
			set { deviceDestination = value; }
		}


		// BELOW : Convert methods
		internal static FunctionID ToFootPedalModeFunctionID(byte value)
		{
			FunctionID ret;
			// The byte is compared with the two library enum values cast to byte. Any other byte,
			// including one outside the enum's range, becomes FunctionID.UnSupport instead of
			// raising an error.
			switch (value)
			{
				case (byte)OlyAudComLib.oaFootPedalOperation.oaFootPedalOperation_FootSWShortPush:
					ret = FunctionID.FootSWShortPush;
					break;

				case (byte)OlyAudComLib.oaFootPedalOperation.oaFootPedalOperation_FootSWContinuousPush:
					ret = FunctionID.FootSWContinuousPush;
					break;

				default:
					ret = FunctionID.UnSupport;
					break;
			}
			return ret;
		}

		internal static OlyAudComLib.oaFootPedalOperation ToOaFootPedalOperation(FunctionID value)
		{
			OlyAudComLib.oaFootPedalOperation ret;
			// Inverse of ToFootPedalModeFunctionID for its two recognised values.
			switch (value)
			{
				case FunctionID.FootSWShortPush:
					ret = OlyAudComLib.oaFootPedalOperation.oaFootPedalOperation_FootSWShortPush;
					break;

				case FunctionID.FootSWContinuousPush:
					ret = OlyAudComLib.oaFootPedalOperation.oaFootPedalOperation_FootSWContinuousPush;
					break;

				// Unlike the reading direction, an unmapped FunctionID throws here, UnSupport
				// included. The throw also lets ret be definitely assigned on every path out of
				// the switch.
				default:
					// コンパイルエラー回避
					throw new Exception(string.Format("Invalid value=[{0}]", value.ToString()));
			}
			return ret;
		}

		internal static FunctionID ToHandsFreeFunctionID(byte value)
		{
			FunctionID ret;
			// Maps each of eleven library hands-free IDs to the FunctionID of the same name; a
			// byte not listed becomes UnSupport.
			switch (value)
			{
				case (byte)OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWRevButton:
					ret = FunctionID.FootSWRevButton;
					break;

				case (byte)OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWPlayButton:
					ret = FunctionID.FootSWPlayButton;
					break;

				case (byte)OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWFfButton:
					ret = FunctionID.FootSWFfButton;
					break;

				case (byte)OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWRecButton:
					ret = FunctionID.FootSWRecButton;
					break;

				case (byte)OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWStopButton:
					ret = FunctionID.FootSWStopButton;
					break;

				case (byte)OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWNewButton:
					ret = FunctionID.FootSWNewButton;
					break;

				case (byte)OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWButtonDisable:
					ret = FunctionID.FootSWButtonDisable;
					break;

				case (byte)OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWInsertButton:
					ret = FunctionID.FootSWInsertButton;
					break;

				case (byte)OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWIndexButton:
					ret = FunctionID.FootSWIndexButton;
					break;

				case (byte)OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWPriorityButton:
					ret = FunctionID.FootSWPriorityButton;
					break;

				case (byte)OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWEofBofButton:
					ret = FunctionID.FootSWEofBofButton;
					break;

				default:
					ret = FunctionID.UnSupport;
					break;
			}
			return ret;
		}

		internal static OlyAudComLib.oaHandsFreeFunctionID ToOaHandsFreeFunctionID(FunctionID value)
		{
			OlyAudComLib.oaHandsFreeFunctionID ret;
			// Covers the same eleven values as ToHandsFreeFunctionID, so a recognised byte
			// converts back to the same library value. UnSupport, or a foot pedal mode ID such as
			// FootSWShortPush, reaches the default and throws.
			switch (value)
			{
				case FunctionID.FootSWRevButton:
					ret = OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWRevButton;
					break;

				case FunctionID.FootSWPlayButton:
					ret = OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWPlayButton;
					break;

				case FunctionID.FootSWFfButton:
					ret = OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWFfButton;
					break;

				case FunctionID.FootSWRecButton:
					ret = OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWRecButton;
					break;

				case FunctionID.FootSWStopButton:
					ret = OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWStopButton;
					break;

				case FunctionID.FootSWNewButton:
					ret = OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWNewButton;
					break;

				case FunctionID.FootSWButtonDisable:
					ret = OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWButtonDisable;
					break;

				case FunctionID.FootSWInsertButton:
					ret = OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWInsertButton;
					break;

				case FunctionID.FootSWIndexButton:
					ret = OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWIndexButton;
					break;

				case FunctionID.FootSWPriorityButton:
					ret = OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWPriorityButton;
					break;

				case FunctionID.FootSWEofBofButton:
					ret = OlyAudComLib.oaHandsFreeFunctionID.oaHandsFreeFunctionID_FootSWEofBofButton;
					break;

				default:
					// コンパイルエラー回避
					throw new Exception(string.Format("Invalid value=[{0}]", value.ToString()));
			}
			return ret;
		}

		internal static Country ToFootPedalModeDestination(byte value)
		{
			// The byte is cast straight to the library enum with no range check, so any value from
			// 0 to 255 is accepted.
			OlyAudComLib.oaDestination oaD = (OlyAudComLib.oaDestination)value;

			switch (oaD)
			{
				case OlyAudComLib.oaDestination.oaDestination_USA:
					return Country.Us;

				case OlyAudComLib.oaDestination.oaDestination_Japan:
					return Country.Japan;

				case OlyAudComLib.oaDestination.oaDestination_EU:
					return Country.Eu;

				case OlyAudComLib.oaDestination.oaDestination_USA_EU:
					return Country.UsEu;

				default:
					// An unmatched destination keeps its numeric value as a Country, which may not
					// equal any named Country member.
					return (Country)oaD;
			}
		}

		public object Clone()
		{
			// This class includes only value type members.
			return MemberwiseClone();
		}
	}
}
