namespace CommonDlmsModels
{
    /// <summary>
    /// Ход записи прошивки в процентах
    /// </summary>
    public class UpdateProgressChangeEvent
    {
        public double RecievedProgress { get; set; }
    }
}
