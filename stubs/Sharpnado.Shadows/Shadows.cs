// Stand-in for Sharpnado.Shadows' Shadows, Shade and SingleShade: a ContentView holding the
// shades drawn around its content, which only a renderer draws.
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Sharpnado.Shades
{
    public class Shadows : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(Shadows), 0);

        public static readonly BindableProperty ShadesProperty =
            BindableProperty.Create(nameof(Shades), typeof(IEnumerable<Shade>), typeof(Shadows), null);

        public int CornerRadius
        {
            get => (int)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public IEnumerable<Shade> Shades
        {
            get => (IEnumerable<Shade>)GetValue(ShadesProperty);
            set => SetValue(ShadesProperty, value);
        }
    }

    /// <summary>
    /// Shade is a plain class here, so its values cannot be bound or styled, unlike
    /// Sharpnado.Shadows, where Shade is a bindable element.
    /// </summary>
    public class Shade
    {
        public Point Offset { get; set; }
        public double Opacity { get; set; }
        public Color Color { get; set; }
        public double BlurRadius { get; set; }
    }

    public class SingleShade : IMarkupExtension<IEnumerable<Shade>>
    {
        [TypeConverter(typeof(PointTypeConverter))]
        public Point Offset { get; set; }
        public double Opacity { get; set; }
        public Color Color { get; set; }
        public double BlurRadius { get; set; }

        public IEnumerable<Shade> ProvideValue(IServiceProvider serviceProvider)
        {
            return new[] { new Shade { Offset = Offset, Opacity = Opacity, Color = Color, BlurRadius = BlurRadius } };
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
