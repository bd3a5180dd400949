/*
 * Keeps a lock setting and a map from author ID to that author's mail list, and DeepClone copies
 * the map and every non-null list so that the copy can be edited without touching the source.
 */
using System;
using System.Collections.Generic;

namespace DSS.DeviceOperation
{
	public class BasicEmail : ICloneable
	{
		/// 
		///  EmailAddressBookの lock情報
		///  もしADPCM機でEmailAddressBook取得に失敗していたら
		/// 
		public LockSetting basicMailLockSetting;

		/// <summary>
		/// オフィサーの情報と、そのオフィサーが設定しているメールアドレスリストを保持
		/// Key   = オフィサーのID
		/// Value = オフィサーのメールアドレスリスト。値が存在しない（メール設定が無い）場合はNull
		/// </summary>
		public Dictionary<ushort, AuthorMailList> authorMailList = new Dictionary<ushort, AuthorMailList>();

		public object Clone()
		{
			return MemberwiseClone();
		}

		public BasicEmail DeepClone()
		{
			BasicEmail BasicMail = new BasicEmail();

			// ロック情報
			BasicMail.basicMailLockSetting = basicMailLockSetting;

			// メールリスト情報
			BasicMail.authorMailList = new Dictionary<ushort, AuthorMailList>();

			foreach (KeyValuePair<ushort, AuthorMailList> ret in authorMailList)
			{
				// A null value is carried over as null rather than cloned, so an author with no
				// mail settings keeps a null entry under the same key in the copy.
				BasicMail.authorMailList.Add(ret.Key, ret.Value != null ? ret.Value.DeepClone() : null);
			}

			return BasicMail;
		}

		/// <summary>
		/// Author一覧のときに利用するプロファイル番号
		/// </summary>
		public enum AuthorProfile : int{
			Def                             = 0xFFFF
		};
	}
}
