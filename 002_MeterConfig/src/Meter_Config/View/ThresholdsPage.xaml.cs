using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    ﻿/// <summary>
    /// Логика взаимодействия для ThresholdsPage.xaml
    /// </summary>
    public partial class ThresholdsPage : Page
    {
        public ThresholdsPage()
        {
            InitializeComponent();
        }
    }
}
