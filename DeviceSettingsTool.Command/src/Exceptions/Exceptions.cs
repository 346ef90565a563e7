/*
 * Defines the program's exception types, all with the same shape. Each is marked [Serializable],
 * derives straight from System.Exception with no fields of its own, and offers four constructors:
 * a parameterless one, one taking a message, one taking a message and an inner exception, and the
 * protected serialization one. There is no common base, so catching them together takes a catch of
 * Exception or a list of types. UnknownCommandException is the only class whose constructors do
 * more than pass their arguments through.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    /// <summary>
    /// Raised with just a caller message, and like its siblings it adds nothing, so code that
    /// catches it learns only the type and the text.
    /// </summary>
    [Serializable]
    public class FactoryResetException : Exception
    {
        public FactoryResetException()
        {
        }

        public FactoryResetException(string message) 
            : base(message)
        {
        }

        public FactoryResetException(
            string          message,
            Exception       innerException) :
                base(message, innerException)
        {
        }

        /// <summary>
        /// The formatter calls this when a serialized instance is read back. Removing it makes
        /// deserialization fail with a SerializationException even though the attribute stays.
        /// </summary>
        protected FactoryResetException(
            SerializationInfo       info,
            StreamingContext        context) :
                base(info, context)
        {
        }
    }

    /// <summary>
    /// [Serializable] is not inherited from Exception, so each class here carries its own attribute
    /// for binary serialization to accept it.
    /// </summary>
    [Serializable]
    public class FetchPrinterLogException : Exception
    {
        public FetchPrinterLogException()
        {
        }

        public FetchPrinterLogException(string message) 
            : base(message)
        {
        }

        /// <summary>
        /// Passing the original failure as innerException keeps its type and stack trace reachable
        /// through InnerException and in the ToString output.
        /// </summary>
        public FetchPrinterLogException(
            string          message,
            Exception       innerException) :
                base(message, innerException)
        {
        }

        protected FetchPrinterLogException(
            SerializationInfo       info,
            StreamingContext        context) :
                base(info, context)
        {
        }
    }

    /// <summary>
    /// Throwing this type rather than a bare Exception lets callers handle this failure apart from
    /// the others.
    /// </summary>
    [Serializable]
    public class FetchSettingsException : Exception
    {
        public FetchSettingsException()
        {
        }

        public FetchSettingsException(string message)
            : base(message)
        {
        }

        public FetchSettingsException(
            string          message,
            Exception       innerException) :
                base(message, innerException)
        {
        }

        /// <summary>
        /// The class has no fields of its own, so handing info and context to the base restores the
        /// whole object.
        /// </summary>
        protected FetchSettingsException(
            SerializationInfo       info,
            StreamingContext        context) :
                base(info, context)
        {
        }
    }

    [Serializable]
    public class InvalidResponseException : Exception
    {
        /// <summary>
        /// This form leaves Message to the framework's default text, which names the exception
        /// type.
        /// </summary>
        public InvalidResponseException()
        {
        }

        public InvalidResponseException(string message) 
            : base(message)
        {
        }

        public InvalidResponseException(
            string          message,
            Exception       innerException) :
                base(message, innerException)
        {
        }

        protected InvalidResponseException(
            SerializationInfo       info,
            StreamingContext        context) :
                base(info, context)
        {
        }
    }

    /// <summary>
    /// Derives from Exception, not System.IO.IOException, so a catch (IOException) block does not
    /// see it.
    /// </summary>
    [Serializable]
    public class PrinterIOException : Exception
    {
        public PrinterIOException()
        {
        }

        public PrinterIOException(string message) 
            : base(message)
        {
        }

        /// <summary>
        /// The parameter is named inner here rather than innerException, so a call using named
        /// arguments must use the name each class declares.
        /// </summary>
        public PrinterIOException(
            string      message,
            Exception   inner) :
                base(message, inner)
        {
        }

        protected PrinterIOException(
            SerializationInfo       info,
            StreamingContext        context) :
                base(info, context)
        {
        }
    }

    [Serializable]
    public class PrintUnitSettingsException : Exception
    {
        public PrintUnitSettingsException()
        {
        }

        /// <summary>
        /// The message is stored as passed, and any formatting or localising is left to the code
        /// that throws.
        /// </summary>
        public PrintUnitSettingsException(string message)
            : base(message)
        {
        }

        public PrintUnitSettingsException(
            string          message,
            Exception       innerException) :
                base(message, innerException)
        {
        }

        protected PrintUnitSettingsException(
            SerializationInfo       info,
            StreamingContext        context) :
                base(info, context)
        {
        }
    }

    /// <summary>
    /// Has the same four-constructor shape as its siblings, and only its type sets it apart in a
    /// catch clause.
    /// </summary>
    [Serializable]
    public class ReadingDataException : Exception
    {
        public ReadingDataException()
        {
        }

        public ReadingDataException(string message) 
            : base(message)
        {
        }

        public ReadingDataException(
            string      message,
            Exception   inner) :
                base(message, inner)
        {
        }

        protected ReadingDataException(
            SerializationInfo       info,
            StreamingContext        context) :
                base(info, context)
        {
        }
    }

    /// <summary>
    /// Its public constructors mirror those of Exception, so an existing throw site can switch to
    /// this type by changing only the name.
    /// </summary>
    [Serializable]
    public class ResetDeviceSettingsException : Exception
    {
        public ResetDeviceSettingsException()
        {
        }

        public ResetDeviceSettingsException(string message) 
            : base(message)
        {
        }

        public ResetDeviceSettingsException(
            string          message,
            Exception       innerException) :
                base(message, innerException)
        {
        }

        protected ResetDeviceSettingsException(
            SerializationInfo       info,
            StreamingContext        context) :
                base(info, context)
        {
        }
    }

    /// <summary>
    /// Carries no flag or state, so the type itself is the only signal to a catch clause.
    /// </summary>
    [Serializable]
    public class SavePrinterLogIsDisableException : Exception
    {
        public SavePrinterLogIsDisableException()
        {
        }

        public SavePrinterLogIsDisableException(string message)
            : base(message)
        {
        }

        public SavePrinterLogIsDisableException(
            string          message,
            Exception       inner) :
                base(message, inner)
        {
        }

        protected SavePrinterLogIsDisableException(
            SerializationInfo       info,
            StreamingContext        context) :
                base(info, context)
        {
        }
    }

    /// <summary>
    /// A plain type with no extra data, so any detail about the failed step has to go into the
    /// message.
    /// </summary>
    [Serializable]
    public class SwitchToDumpModeException : Exception
    {
        public SwitchToDumpModeException()
        {
        }

        public SwitchToDumpModeException(string message)
            : base(message)
        {
        }

        public SwitchToDumpModeException(
            string          message,
            Exception       innerException) :
                base(message, innerException)
        {
        }

        protected SwitchToDumpModeException(
            SerializationInfo       info,
            StreamingContext        context) :
                base(info, context)
        {
        }
    }

    /// <summary>
    /// This class and the next two share one prefix and suffix, yet they are unrelated types, so
    /// each must be caught by its exact name.
    /// </summary>
    [Serializable]
    public class TestPrintForFullCutAdjustmentExpection : Exception
    {
        public TestPrintForFullCutAdjustmentExpection()
        {
        }

        public TestPrintForFullCutAdjustmentExpection(string message)
            : base(message)
        {
        }

        public TestPrintForFullCutAdjustmentExpection(
            string          message,
            Exception       innerException) :
                base(message, innerException)
        {
        }

        protected TestPrintForFullCutAdjustmentExpection(
            SerializationInfo       info,
            StreamingContext        context) :
                base(info, context)
        {
        }
    }

    [Serializable]
    public class TestPrintForHalfCutAdjustmentExpection : Exception
    {
        public TestPrintForHalfCutAdjustmentExpection()
        {
        }

        public TestPrintForHalfCutAdjustmentExpection(string message)
            : base(message)
        {
        }

        public TestPrintForHalfCutAdjustmentExpection(
            string          message,
            Exception       innerException) :
                base(message, innerException)
        {
        }

        protected TestPrintForHalfCutAdjustmentExpection(
            SerializationInfo       info,
            StreamingContext        context) :
                base(info, context)
        {
        }
    }

    [Serializable]
    public class TestPrintForLengthAdjustmentExpection : Exception
    {
        public TestPrintForLengthAdjustmentExpection()
        {
        }

        public TestPrintForLengthAdjustmentExpection(string message)
            : base(message)
        {
        }

        public TestPrintForLengthAdjustmentExpection(
            string          message,
            Exception       innerException) :
                base(message, innerException)
        {
        }

        protected TestPrintForLengthAdjustmentExpection(
            SerializationInfo       info,
            StreamingContext        context) :
                base(info, context)
        {
        }
    }

    /// <summary>
    /// Unlike the others, its string parameter is a name, not a message, and the text is built by
    /// appending a fixed suffix.
    /// </summary>
    [Serializable]
    public class UnknownCommandException : Exception
    {
        public UnknownCommandException()
        {
        }

        /// <summary>
        /// For example, the name "PrintingHistory" gives "PrintingHistoryCommand not found" with no
        /// space added. A null name gives "Command not found", because concatenating null yields an
        /// empty string.
        /// </summary>
        public UnknownCommandException(string name)
            : base(name + "Command not found")
        {
        }

        /// <summary>
        /// Builds the same text as the one-argument form and keeps the underlying failure as
        /// InnerException. The suffix matches the one DataCommandsRepository.Find appends, so the
        /// name given to Find reproduces the type name it searched for.
        /// </summary>
        public UnknownCommandException(
            string          name,
            Exception       innerException) :
                base(name + "Command not found", innerException)
        {
        }

        protected UnknownCommandException(
            SerializationInfo       info,
            StreamingContext        context) :
                base(info, context)
        {
        }
    }

    [Serializable]
    public class UpdateSettingsException : Exception
    {
        public UpdateSettingsException()
        {
        }

        /// <summary>
        /// The message and inner-exception forms pass straight to Exception with no checks of their
        /// own.
        /// </summary>
        public UpdateSettingsException(string message) 
            : base(message)
        {
        }

        public UpdateSettingsException(
            string message,
            Exception innerException) :
                base(message, innerException)
        {
        }

        protected UpdateSettingsException(
            SerializationInfo       info,
            StreamingContext        context) :
                base(info, context)
        {
        }
    }

    /// <summary>
    /// The last of the set; adding a new exception type means copying this shape, including the
    /// attribute and the protected serialization constructor.
    /// </summary>
    [Serializable]
    public class WriteCommandFileException : Exception
    {
        public WriteCommandFileException()
        {
        }

        public WriteCommandFileException(string message)
            : base(message)
        {
        }

        public WriteCommandFileException(
            string          message,
            Exception       innerException) :
                base(message, innerException)
        {
        }

        protected WriteCommandFileException(
            SerializationInfo       info,
            StreamingContext        context) :
                base(info, context)
        {
        }
    }
}
