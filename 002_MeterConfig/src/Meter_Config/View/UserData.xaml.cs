using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    ﻿/// <summary>
    /// Логика взаимодействия для UserData.xaml
    /// </summary>
    public partial class UserData : Page
    {
        public UserData()
        {
            InitializeComponent();
        }
    }
}
