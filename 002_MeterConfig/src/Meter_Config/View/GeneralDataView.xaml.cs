using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    ﻿/// <summary>
    /// Логика взаимодействия для GeneralDataView.xaml
    /// </summary>
    public partial class GeneralDataView : Page
    {
        public GeneralDataView()
        {
            InitializeComponent();
        }
    }
}
