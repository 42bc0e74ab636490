using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    ﻿/// <summary>
    /// Логика взаимодействия для TariffSchedulePage.xaml
    /// </summary>
    public partial class TariffSchedulePage : Page
    {
        public TariffSchedulePage()
        {
            InitializeComponent();
        }

        private void WeekView_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
