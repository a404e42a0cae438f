using System;

namespace Ralrilor.Digest
{
    public interface ITransport : ICloneable 
    {
        TransportState TransportState { get; }

        event EventHandler TransferedData;

        void Connect();
        void DataSend(Byte[] data);
        Byte[] DataReceive();
        void Terminate();
    }

    // состояния транспортного слоя
    public enum TransportState
    {
        Free,                   // свободно
        BeforeConnection,       // была вызвана функция Connect. пытаемся подключиться
        SendingQuery,           // была вызвана функция DataSend. происходит передача данных
        WaitingForResponse,     // была вызвана функция DataReceive. ожидаем ответа
        ClosingConnection       // была вызвана функция Terminate. инициируем передачу сигнала о закрытии НИП
    }
}
