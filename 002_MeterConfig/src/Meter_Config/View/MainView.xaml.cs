using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using DLMSClient.Net.BaseTypes;

namespace Meter_Config.View
{
    ﻿/// <summary>
    /// Логика взаимодействия для MainView.xaml
    /// </summary>
    public partial class MainView : Window
    {
        public MainView()
        {
            var selectedLanguagePathFile =
                System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) +
                @"\Meter_Config\SelectedPreviouslyLanguage.txt";

            if (File.Exists(selectedLanguagePathFile))
            {
                var lines = File.ReadAllText(selectedLanguagePathFile);

                if (lines.Contains("En"))
                {
                    AppTranslator.IsRussian = false;
                }
                else if (lines.Contains("Ru"))
                {
                    AppTranslator.IsRussian = true;
                }
            }

            Thread.CurrentThread.CurrentUICulture = CultureInfo.InstalledUICulture;
            InitializeComponent();
        }
    }
}
