using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    ﻿/// <summary>
    /// Логика взаимодействия для TimeControl.xaml
    /// </summary>
    public partial class TimeControl : Page
    {
        public TimeControl()
        {
            InitializeComponent();
        }
    }
}
