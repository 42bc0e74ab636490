using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    ﻿/// <summary>
    /// Логика взаимодействия для QualityView.xaml
    /// </summary>
    public partial class QualityView : Page
    {
        public QualityView()
        {
            InitializeComponent();
        }
    }
}
