using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    ﻿/// <summary>
    /// Логика взаимодействия для PushSettingsView.xaml
    /// </summary>
    public partial class PushSettingsView : Page
    {
        public PushSettingsView()
        {
            InitializeComponent();
        }
    }
}
