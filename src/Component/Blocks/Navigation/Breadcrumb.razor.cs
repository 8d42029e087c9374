/*
 * Holds the parameters for a breadcrumb component, plus a private CSS class string that
 * HandleBreaker flips between a visible and a hidden state.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Microsoft.Extensions.Configuration;
using Components.Prinoria.Models.Blocks;

namespace Components.Prinoria.Component.Blocks.Navigation
{
	public partial class Breadcrumb : ComponentBase
	{
		private string breakerClass = "breaker visible";

		[Parameter]
		public string UserClasses { get; set; }

		[Parameter]
		public BreadcrumbData BreadcrumbData { get; set; }

		[Parameter]
		public string HomeLinkText { get; set; } = "Hem";

		private void HandleBreaker()
		{
			// Any value other than the exact visible string becomes visible, so each call ends in
			// one of the two states.
			breakerClass = breakerClass == "breaker visible" ? "breaker hidden" : "breaker visible";
		}
	 }
}
