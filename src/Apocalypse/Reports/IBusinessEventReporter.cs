namespace Apocalypse.Reports
{
    /// <summary>
    /// Бізнес-логі взаємодіють з аналітикою через свіс Amplitude.
    /// Кожен бізнес-лог реалізує окремий метод.
    /// </summary>
    public interface IBusinessEventReporter
    {
        /// <summary>
        /// Reports the screen the user opened.
        /// </summary>
        void ReportUserScreen(string screen);
        
        /// <summary>
        /// Відправляє подію без додаткових параметрів
        /// </summary>
        /// <param name="businessEvent">Подія, що відправляється. Одна із констант <see cref="DimensionValue" /> або <see cref="ReportEvent" />, або їх комбінація.</param>
        void ReportEvent(string businessEvent);

        /// <summary>
        /// Відправляє подію.
        /// </summary>
        /// <param name="businessEvent">Подія, що відправляється. Одна із констант <see cref="DimensionValue" /> або <see cref="ReportEvent" />, або їх комбінація.</param>
        /// <param name="reportOptions">Додаткові параметри, з якими відправляється подія.</param>
        void ReportEvent(string businessEvent, ReportOptions reportOptions);

        /// <summary>
        /// Відправляє бізнес-івент
        /// </summary>
        /// <param name="eventAction">Дія, що відправляється. Константа <see cref="BusinessEventAction" />.</param>
        /// <param name="eventLabel">Напрямок дії, що відправляється. Одна із констант <see cref="BusinessEventLabel" />.</param>
        /// <param name="options">Додаткові параметри, з якими відправляється дія.</param>
        void ReportEvent(string eventAction, string eventLabel, ReportOptions options);

        /// <summary>
        /// isHighLevel marks events that are reported at the higher level.
        /// </summary>
        void ReportEvent(string eventAction, string eventLabel, int counter, bool isHighLevel);

        void ReportMetaEvent(string eventAction);

        /// <summary>
        /// Reports a meta event together with squad data.
        /// </summary>
        void ReportMetaEventAndSquad(string eventAction);
        
        /// <summary>
        /// Unlike the plain meta event, this is not sent to Amplitude.
        /// </summary>
        void ReportMetaEventSkipAmplitude(string eventAction, string eventLabel, int counter);

        /// <summary>
        /// A battle event that is not sent to Amplitude.
        /// </summary>
        void ReportBattleEventSkipAmplitude(string eventAction, string eventLabel);

        /// <summary>
        /// Takes no arguments, so the user id is not passed in by the caller.
        /// </summary>
        void ReportUserId();
    }
}
