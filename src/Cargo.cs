/*
 * Envelope that carries one network message as XML text together with its type name. A sender
 * wraps a message with GetInstance. The receiver deserialises the envelope, and Exeute then
 * rebuilds the inner message and queues it for UniversalScript.
 */
using System;

public class Cargo
{
    public String CargoContent;
    public String TypeOfCargo;
    public Object obj;

    private Cargo()
    {

    }

    private Cargo(Object obj)
    {
        this.CargoContent = Serializer.SerialiseToString(obj);
        // This is the short type name. Type.GetType in Exeute resolves it only by searching the
        // executing assembly and mscorlib.
        this.TypeOfCargo = obj.GetType().Name;
    }
    public static Cargo GetInstance(Object obj)
    {
        return new Cargo(obj);
        

    }

    public void Exeute()
    {
        try
        {
            Type cargoType = Type.GetType(this.TypeOfCargo);
            // A name that cannot be resolved, or a type that is not a concrete GlobalNetWorkClass,
            // is logged and dropped before any deserialisation.
            if (cargoType == null || !Serializer.IsMessageType(cargoType))
            {
                UnityEngine.Debug.Log("Unknown cargo type : " + this.TypeOfCargo);
                return;
            }
            GlobalNetWorkClass res = (GlobalNetWorkClass)Serializer.DeSerialiseFromString(cargoType, this.CargoContent);
            UnityEngine.Debug.Log("Data in : " + res.ToString());
            // MessageQueue is shared with the reader on the main thread, so adding must hold Qlock.
            lock (UniversalScript.Qlock)
            {

                UniversalScript.MessageQueue.Enqueue(res);
            }
            
        }
        catch (Exception e)
        {


            // Any failure while deserialising or queueing is only logged, and that message is
            // discarded.
            UnityEngine.Debug.Log(e.ToString());

        }

        



    }



}
