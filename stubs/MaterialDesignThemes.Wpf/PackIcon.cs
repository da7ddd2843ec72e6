/*
 * Stand-in for the MaterialDesignThemes.Wpf library, which the package registry here does not serve.
 * It holds only what the program uses: the XAML namespace, PackIcon with its Kind, the icon kinds the
 * program names, and the two styles the program asks for by key (Themes.xaml). An icon is drawn as
 * its kind's name in small text; the real library's glyphs are not reproduced.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    public enum PackIconKind
    {
        AccountArrowRight,
        AlertCircleOutline,
        ApplicationSettings,
        CheckboxMarkedCircleOutline,
        CloseCircleOutline,
        Delete,
        Eye,
        FileDocumentEdit,
        HealthAlert,
        Information,
        Key,
        Plus,
        ProgressClock,
        Tune,
        Wifi
    }

    public class PackIcon : Control
    {
        public static readonly DependencyProperty KindProperty = DependencyProperty.Register(
            nameof(Kind), typeof(PackIconKind), typeof(PackIcon), new FrameworkPropertyMetadata(default(PackIconKind)));

        static PackIcon()
        {
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding(nameof(Kind)) { RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent });
            text.SetValue(TextBlock.FontSizeProperty, 9.0);
            TemplateProperty.OverrideMetadata(typeof(PackIcon), new FrameworkPropertyMetadata(new ControlTemplate(typeof(PackIcon)) { VisualTree = text }));
        }

        public PackIconKind Kind
        {
            get => (PackIconKind)GetValue(KindProperty);
            set => SetValue(KindProperty, value);
        }
    }
}
