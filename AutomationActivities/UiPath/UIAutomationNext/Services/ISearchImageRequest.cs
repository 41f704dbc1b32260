/*
 * Image search: the screenshot to search, the image as Base64, and an accuracy.
 */
using Emgu.CV;
using System.Drawing;

namespace UiPath.UIAutomationNext.Services
{
	internal interface ISearchImageRequest : ISearchRequest
	{
		Image ApplicationScreenshot { get; }

		string ImageToFindBase64 { get; }

		double ImageAccuracy { get; }
	}
}
