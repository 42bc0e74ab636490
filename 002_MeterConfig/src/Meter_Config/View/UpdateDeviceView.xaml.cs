using CommonDlmsModels;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    ﻿/// <summary>
    /// Логика взаимодействия для UpdateDeviceView.xaml
    /// </summary>
    public partial class UpdateDeviceView : Page
    {
        public UpdateDeviceView()
        {
            InitializeComponent();

            var meDefault = Messenger.Default;
            meDefault.Register<UpdateProgressChangeEvent>(this, value=>
            {
                MainProgressBar.Value = value.RecievedProgress;
            });
        }
    }
}
