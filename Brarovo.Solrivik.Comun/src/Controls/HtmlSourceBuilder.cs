/*
 * Builds an HtmlSource fluently. The constructor always sets BaseUrl from the WebContent folder.
 * Each With method adds one script or stylesheet tag to the head of the same HtmlSource and
 * returns the builder for chaining. The calls accumulate on that one shared instance, and their
 * order sets the order in which the inserts happen.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System.Text;

namespace Brarovo.Solrivik.Comun.Controls
{
	public class HtmlSourceBuilder
	{
		const string WebContentFolder = "WebContent";

		readonly HtmlSource htmlSource;

		public HtmlSourceBuilder(string html)
		{
			htmlSource = new HtmlSource(html, WebContentFolder);
		}

		public HtmlSourceBuilder WithJQuery()
		{
			// Copies the current Html into a StringBuilder because InsertElement edits it by ref,
			// then writes the result back through ReplaceHtml, which skips the constructor's URL
			// rewriting.
			var html = new StringBuilder(htmlSource.Html);
			HtmlUtils.InsertElement(ref html, "<script src=\"jquery/jquery.min.js\"></script>", "head", true);
			htmlSource.ReplaceHtml(html.ToString());
			return this;
		}

		public HtmlSourceBuilder WithAngularJS()
		{
			var html = new StringBuilder(htmlSource.Html);
			HtmlUtils.InsertElement(ref html, "<script src=\"angularjs/angular.min.js\"></script>", "head", true);
			htmlSource.ReplaceHtml(html.ToString());
			return this;
		}

		public HtmlSourceBuilder WithNgHtmlCompileJS()
		{
			var html = new StringBuilder(htmlSource.Html);
			HtmlUtils.InsertElement(ref html, "<script src=\"angularjs/ngHtmlCompile.js\"></script>", "head", true);
			htmlSource.ReplaceHtml(html.ToString());
			return this;
		}

		public HtmlSourceBuilder WithCustomTemplateController()
		{
			var html = new StringBuilder(htmlSource.Html);
			HtmlUtils.InsertElement(ref html, "<script src=\"customTemplate/customTemplateController.js\"></script>", "head", true);
			htmlSource.ReplaceHtml(html.ToString());
			return this;
		}

		public HtmlSourceBuilder WithVendorCss()
		{
			var html = new StringBuilder(htmlSource.Html);
			HtmlUtils.InsertElement(ref html, "<link rel=\"stylesheet\" href=\"vendor.css\">", "head", true);
			htmlSource.ReplaceHtml(html.ToString());
			return this;
		}

		public HtmlSourceBuilder WithFormsCss()
		{
			var html = new StringBuilder(htmlSource.Html);
			HtmlUtils.InsertElement(ref html, "<link rel=\"stylesheet\" href=\"forms.css\">", "head", true);
			htmlSource.ReplaceHtml(html.ToString());
			return this;
		}

		/// <summary>
		/// Returns the builder's own instance, not a copy, so With calls made after the conversion
		/// still change the HtmlSource that was already handed out.
		/// </summary>
		public static implicit operator HtmlSource(HtmlSourceBuilder builder)
		{
			return builder.htmlSource;
		}
	}
}
