// Stands in for MAUI's Android side of named font sizes (FontSize="Micro" and the like in XAML), in points.
using System;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;

namespace Microsoft.Maui.Platform
{
	public class FontNamedSizeService : IFontNamedSizeService
	{
		[ModuleInitializer]
		internal static void Register () => DependencyService.Register<IFontNamedSizeService, FontNamedSizeService> ();

		public double GetNamedSize (NamedSize size, Type targetElementType, bool useOldSizes) => size switch {
			NamedSize.Micro => 10,
			NamedSize.Small or NamedSize.Caption => 12,
			NamedSize.Medium or NamedSize.Body or NamedSize.Subtitle => 16,
			NamedSize.Large or NamedSize.Title => 22,
			NamedSize.Header => 28,
			_ => 14,
		};
	}
}
