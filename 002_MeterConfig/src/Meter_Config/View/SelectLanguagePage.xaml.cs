using DLMSClient.Net.BaseTypes;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    ﻿/// <summary>
    /// Логика взаимодействия для SelectLanguagePage.xaml
    /// </summary>
    public partial class SelectLanguagePage : Page
    {
        public bool ShowDialog = true;

        public SelectLanguagePage()
        {
            ShowDialog = false;
            InitializeComponent();
            ShowDialog = true;
        }

        public void CheckboxClick(object sender, RoutedEventArgs e)
        {
            if ((e.OriginalSource as CheckBox).IsChecked == true)
            {
                if (ShowDialog)
                {
                    MessageBoxResult result = MessageBox.Show("Перезапустить приложения для активации режима на английском?",
                   "Перезапустить и перевести", System.Windows.MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.Yes)
                    {
                        AppTranslator.IsRussian = false;
                        CreateAndWriteSelectedLanguageFile();
                        RestartApplication();
                        MessageBox.Show("Complete");
                    }
                    else (e.OriginalSource as CheckBox).IsChecked = false;
                }
            }
            else {
                if (ShowDialog)
                {
                    MessageBoxResult result = MessageBox.Show("Translate and restart App?",
                   "Restart and translate", System.Windows.MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.Yes)
                    {
                        AppTranslator.IsRussian = true;
                        CreateAndWriteSelectedLanguageFile();
                        RestartApplication();
                        MessageBox.Show("Выполнено");
                    }
                    else (e.OriginalSource as CheckBox).IsChecked = true;
                }
            }


        }

        private void CreateAndWriteSelectedLanguageFile()
        {
            var selectedLanguagePathFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) +
                "\\Meter_Config\\SelectedPreviouslyLanguage.txt";

            var language=AppTranslator.IsRussian == true ? "Russian" : "English";

            Directory.CreateDirectory(Path.GetDirectoryName(selectedLanguagePathFile));
            File.WriteAllText(selectedLanguagePathFile, language);
        }

        private void RestartApplication()
        {
            var filePath = Process.GetCurrentProcess().MainModule.FileName;
            Application.Current.Shutdown();
            Process.Start(filePath);
        }
    }
}
