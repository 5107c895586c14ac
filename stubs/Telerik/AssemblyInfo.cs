// Stand-in for Telerik UI for .NET MAUI (not served by the NuGet registry here): maps its XAML namespace to these controls.

[assembly: Microsoft.Maui.Controls.XmlnsDefinition("http://schemas.telerik.com/2022/xaml/maui", "Telerik.Maui.Controls")]
