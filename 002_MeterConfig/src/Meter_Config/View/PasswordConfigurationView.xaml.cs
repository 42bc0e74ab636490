using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    ﻿/// <summary>
    /// Логика взаимодействия для PasswordConfigurationView.xaml
    /// </summary>
    public partial class PasswordConfigurationView : Page
    {
        public PasswordConfigurationView()
        {
            InitializeComponent();
        }
    }
}
