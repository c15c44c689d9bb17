/*
 * Holds one company member record as settable properties and turns the stored avatar into a full
 * URL when it is read.
 */
using System;

namespace XJPowerPoint.enterprise
{
	class Company
	{
		/// <summary>
		/// Holds the avatar value exactly as assigned; only the member_avatar getter turns it into
		/// a URL.
		/// </summary>
		private string memberAvatar;

		/// <summary>
		/// DefaultValue is metadata only and does not set the property, so a string that is never
		/// assigned stays null.
		/// </summary>
		[System.ComponentModel.DefaultValue("")]
		public String member_id { get; set; }

		[System.ComponentModel.DefaultValue("")]
		public String p1_id { get; set; }

		[System.ComponentModel.DefaultValue("")]
		public String company_name { get; set; }

		[System.ComponentModel.DefaultValue("")]
		public String member_old_login_time { get; set; }

		[System.ComponentModel.DefaultValue("")]
		public String member_truename { get; set; }

		[System.ComponentModel.DefaultValue("")]
		public String member_name { get; set; }

		[System.ComponentModel.DefaultValue("")]
		public String member_avatar { 
			get {
				// If Utils.isEmpty reports the stored value empty, a fixed company image under the
				// product base URL is returned.
				if (Utils.isEmpty(memberAvatar))
				{
					return IProduct.instance().getBaseUrl() + "/data/resource/assets/talk/img/commpany.png";
				}
				else return Utils.getUrl(memberAvatar);
			} 
			set {
				memberAvatar = value;
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public String role_name { get; set; }

		[System.ComponentModel.DefaultValue(false)]
		public Boolean canEdit { get; set; }
	}
}
