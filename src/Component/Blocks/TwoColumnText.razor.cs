/*
 * Blazor code-behind that takes the parameters of a two-column text block, which are content
 * items, link buttons, a quote, a link list, an image and style enums, and derives a container
 * class string and a quote flag from them.
 */
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Blocks
{
	public partial class TwoColumnText : ComponentBase
	{
		[Parameter]
		public string UserClasses { get; set; }

		/// <summary>
		/// Enum names are written as text, so the defaults give " container-Default none
		/// {UserClasses} TwoColumn-ContentText block-margin", and a null UserClasses leaves an
		/// empty gap.
		/// </summary>
		string ContainerClassString => $" container-{BlockSize} {BackgroundColorBlock} {UserClasses} TwoColumn-ContentText block-margin";
		[Parameter]
		public Models.Blocks.ContentItem LeftColumn { get; set; }
		[Parameter]
		public List<LinkItem> LinkItemList { get; set; }

		[Parameter]
		public LinkItem LeftLinkButton { get; set; }
		[Parameter]
		public Models.Blocks.ContentItem RightColumn { get; set; }
		[Parameter]
		public LinkItem RightLinkButton { get; set; }
		[Parameter]
		public Models.Blocks.ContentItem Citat { get; set; }
		/// <summary>
		/// False both when Citat is null and when its Content is null or empty.
		/// </summary>
		bool hasCitat => Citat != null && !string.IsNullOrEmpty(Citat.Content);

		[Parameter]
		public Button.ButtonType PanelLinkButtonStyle { get; set; } = Button.ButtonType.Piller;
		[Parameter]
		public BlockSize BlockSize { get; set; } = BlockSize.Default;
		[Parameter]
		public BackgroundColor BackgroundColorBlock { get; set; } = BackgroundColor.none;
		[Parameter]
		public BackgroundColor BackgroundColorContent { get; set; } = BackgroundColor.none;
		[Parameter]
		public ImageObject SplashImage { get; set; } = new ImageObject();
		[Parameter]
		public string PillText { get; set; } = "";
	}
}
