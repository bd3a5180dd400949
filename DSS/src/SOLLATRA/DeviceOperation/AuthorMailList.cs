/*
 * Holds one author's active mail profile number, starting at 0xFFFF, and a list of address
 * strings; Clone shares that list with the copy, while DeepClone gives the copy its own.
 */
using System;
using System.Collections.Generic;

namespace DSS.DeviceOperation
{
	/// <summary>
	/// オフィサーのメールアドレスリスト
	/// </summary>
	public class AuthorMailList : ICloneable
	{
		/// <summary>
		/// 有効なメールプロファイル番号
		/// </summary>
		public ushort activeMailProfileNo = 0xFFFF;

		/// <summary>
		/// メールアドレス一覧
		/// </summary>
		public List<string> MailAddress = new List<string>();

		public object Clone()
		{
			return MemberwiseClone();
		}

		public AuthorMailList DeepClone()
		{
			AuthorMailList mailList = new AuthorMailList();
			mailList.activeMailProfileNo = activeMailProfileNo;

			// A fresh list means adding or removing addresses on the copy leaves the source list
			// unchanged.
			mailList.MailAddress = new List<string>();
			foreach (string address in MailAddress)
			{
				mailList.MailAddress.Add(address);
			}

			return mailList;
		}
	}
}
