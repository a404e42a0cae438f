using System.Collections.Generic;

namespace Ralrilor.Digest
{
    /// <summary>
    /// Синхронный интерфейс Дайджест клиента
    /// </summary>
    public interface IDigestProcessor
    {
        /// <summary>
        /// Обрабатывает запросы на обработку текстов.
        /// Дает выбор работать с одним потоком или с несколькими.
        /// Обеспечивает безопасное прерывание обработки
        /// </summary>        
        event ProcessingProgressHandler ProcessingProgress;

        /// <summary>
        /// Прекращает обработку цепочки запросов после завершения обработки 
        /// каждого текста
        /// </summary>
        void AbortCurrentProcessing();

        /// <summary>
        /// Синхронная обработка текстов
        /// </summary>      
        TextProcessingResult ProcessText(string requestID, List <TextSegment > textSources, 
                            TextProcessParams textProcessParams);
        /// <summary>
        /// Запрос глобальных параметров обрабатывающих серверов
        /// </summary>        
        GlobalParam GetGlobalParam(GlobalParam.Params requiredParams);
    }
}
