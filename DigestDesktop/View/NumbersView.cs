/*
 * An entity view for numbers: it uses a translated title that falls back to "Numbers" and the
 * background image "digits.gif".
 */
#region
using System;
using Evmenex.Controls;

#endregion

namespace Ralrilor.Digest.View
{
	public class NumbersView : EntitiesView
	{
		public NumbersView(Document document, String docId)
			: base(document, EntityType.Numbers, docId)
		{
		}

		public override string Title
		{
			get { return TranslationManager.GetString(GeneralView.BlockName, "NumberTitle", "Numbers"); }
		}

		protected override string BackgroundImagePath
		{
			get { return "digits.gif"; }
		}
	}
}
