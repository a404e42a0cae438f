using System.Collections.Generic;

namespace Ralrilor.Digest
{
    /// <summary>
    /// Асинхронный интерфейс Дайджест клиента
    /// </summary>
    public interface IDigestProcessorAsync
    {
        /// <summary>
        /// Обрабатывает запросы на обработку текстов.
        /// Дает выбор работать с одним потоком или с несколькими.
        /// Обеспечивает безопасное прерывание обработки
        /// </summary>
        event ProcessingProgressHandler ProcessingProgressAsync;
        event ProcessingProgressHandler ProcessingEndAsync;

        /// <summary>
        /// Прекращает обработку цепочки запросов после завершения обработки 
        /// каждого текста
        /// </summary>
        void AbortCurrentProcessing();

        /// <summary>
        /// Асинхронная инициализация процесса обработки текстов.
        /// После вызова этой функции объект процессора обрабатывает последовательность текстов, 
        /// вызывая обработчики ProcessingProgressAsync и ProcessingEndAsync для отслеживания прогресса 
        /// и получения результатов.
        /// Прервать процесс до его завершения можно вызовом AbortCurrentProcessing.
        /// </summary>        
        void BeginProcessText(string requestID, List <TextSegment > textSources, TextProcessParams textProcessParams);

        /// <summary>
        /// Содержит результат обработки текста. Процесс обработки должен быть уже завершен.
        /// Вызов данного свойства во время обработки может блокировать текущий поток.
        /// </summary>
        TextProcessingResult LastProcessingResult { get;}

        /// <summary>
        /// Проверяет, выполняется ли в данный момент обработка запроса.
        /// Метод возвращает false, если обработчик готов принимать запросы на обработку.
        /// </summary>
        bool Busy();

        /// <summary>
        /// Запрос глобальных параметров обрабатывающих серверов
        /// </summary>
        /// <param name="requiredParams">Тип параметров, которые требуется запросить:
        /// служебные (непубличные) или публичные.</param>
        GlobalParam GetGlobalParam(GlobalParam.Params requiredParams);
    }
}
