/*
 * Holds one losses mode for binding: the selected display text, the list of texts to choose from,
 * and an image for the Transformer and Pu modes. Setting SelectedType to a different text maps it
 * back to a LossesMode, and ConfigureWithMode then reloads the image.
 */
using GalaSoft.MvvmLight;
using Meter_Config.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Meter_Config.Models.Losses
{
    public class LossesSectionModel : ObservableObject
    {
        public List<string> AvailablesTypes { get; set; }= new List<string>();
        public static string ImageTempl = "pack://application:,,,/Resources/";
        private string selectedType;
        /// <summary>
        /// The texts must stay distinct because ModeFromString looks up a mode by its text.
        /// AvailablesTypes lists them in dictionary enumeration order.
        /// </summary>
        public static Dictionary<LossesMode, string> ModeDesc = new Dictionary<LossesMode, string>
        {
            {LossesMode.Line, "Линия" },
            {LossesMode.No, "Нет" },
            {LossesMode.Pu, "ПУ" },
            {LossesMode.Transformer, "Трансформатор" },
        };
        private BitmapImage image;

        public LossesSectionModel(LossesMode mode)
        {
            ConfigureWithMode(mode);
            foreach(var i in ModeDesc)
            {
                AvailablesTypes.Add(i.Value);
            }
        }
        private void ConfigureWithMode(LossesMode mode)
        {
            selectedType = ModeDesc[mode];
            switch (mode)
            {
                case LossesMode.Transformer:
                    Image = new BitmapImage(new Uri($"{ImageTempl}ModeTransformer.png"));                    
                    break;
                case LossesMode.Pu:
                    Image = new BitmapImage(new Uri($"{ImageTempl}ModePU.png"));
                    break;
                // Line and No have no picture, so Image becomes null.
                default:
                    Image = null;
                    break;
            }
        }

        public BitmapImage Image
        {
            get
            {
                return image;
            }

            set
            {
                // Set raises PropertyChanged so the bound picture refreshes.
                Set(ref image, value);
            }
        }

        /// <summary>
        /// This is a plain auto-property, so changing it raises no PropertyChanged.
        /// </summary>
        public Visibility RadioButtonVisibility { get; set; }

        public string SelectedType
        {
            get
            {
                return selectedType;
            }

            set
            {
                if (!value.Equals(selectedType))
                {
                    ConfigureWithMode(ModeFromString(value));
                }
                Set(ref selectedType, value);
            }
        }

        private LossesMode ModeFromString(string str)
        {
            foreach (var item in ModeDesc)
            {
                if (item.Value.Equals(str))
                {
                    return item.Key;
                }
            }
            // Text not found in ModeDesc falls back to LossesMode.No, which clears the image.
            return LossesMode.No;
        }


    }

}
