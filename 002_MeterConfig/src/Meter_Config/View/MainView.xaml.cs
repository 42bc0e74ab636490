using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using DLMSClient.Net.BaseTypes;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using MainWindowLib;
using Meter_Config.ViewModel;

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

            Messenger.Default.Register<UpdateMainViewOpacityEvent>(this, e => Opacity = e.Opacity);
            Messenger.Default.Register<TransferVisibility>(this, e => DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                SendIndicator.Visibility = e.SendVisibility;
                RecieveIndicator.Visibility = e.RecieveVisibility;
            }));
            Messenger.Default.Register<LoggAddedEvent>(this, e => DispatcherHelper.CheckBeginInvokeOnUI(() => LogBox.AppendText(e.Text + Environment.NewLine)));
            Messenger.Default.Register<LogClearEvent>(this, e => DispatcherHelper.CheckBeginInvokeOnUI(() => LogBox.Clear()));
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ((MainViewModel)DataContext).WindowLoadedCommand.Execute(null);
        }
    }
}
