/*
 * Field kinds, with unrecognised first so that 0 and the default both mean unrecognised.
 */
namespace Components.Prinoria.Models.Umbraco.Forms
{
	public enum UmbracoFormsFieldType
	{
		unrecognised,
		text,
		textarea,
		radiogroup
	}
}
