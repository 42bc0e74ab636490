using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    ﻿/// <summary>
    /// Логика взаимодействия для SendReportView.xaml
    /// </summary>
    public partial class SendReportView : Page
    {
        public SendReportView()
        {
            InitializeComponent();
        }
    }
}
