/*
 * Defines the packet objects that FTDI devices hand out, plus an event-args wrapper that carries
 * one of them. FTDIPackage holds the fields every packet shares: source device serial, group,
 * address, model numbers, arrival time and raw bytes. Each subclass supplies its Packages kind
 * through GetPackageType and a one-line DisplayText. Each DisplayText starts with the same
 * "<Model.SubModel> Address:GroupName" prefix, followed by the subclass's own data.
 */
using System;

namespace SysLib.Hardwares.FTDI
{
    /// <summary>
    /// Carries one package to handlers; the private parameterless constructor means it can only be
    /// built with a package, which cannot be replaced afterwards.
    /// </summary>
    public class FTDIPackageEventArgs
    {
        private FTDIPackage _package;

        private FTDIPackageEventArgs()
        {
        }
        public FTDIPackageEventArgs(FTDIPackage package)
            : this()
        {
            _package = package;
        }
        ~FTDIPackageEventArgs()
        {
            _package = null;
        }

        public FTDIPackage Package
        {
            get
            {
                return _package;
            }
        }
    }

    public abstract class FTDIPackage
    {
        private string _deviceSerialNumber = string.Empty;
        private string _groupName = string.Empty;
        private string _address = string.Empty;
        /// <summary>
        /// Model defaults to 1 and SubModel to 0, so a packet with neither set prints as
        /// "&lt;1.0&gt;".
        /// </summary>
        private int _model = 1;
        private int _submodel = 0;
        /// <summary>
        /// Defaults to the moment the object is constructed, unless the creator sets it.
        /// </summary>
        private DateTime _arrivedDateTime = DateTime.Now;
        /// <summary>
        /// Null until set; the getter and setter pass the same array instance through, so changes
        /// to that array by a caller show up in the package.
        /// </summary>
        private byte[] _rawData = null;

        public FTDIPackage()
        {
        }
        ~FTDIPackage()
        {
            _rawData = null;
        }

        /// <summary>
        /// Read-only view of GetPackageType; each subclass shown returns one fixed Packages value.
        /// </summary>
        public Packages PackageType
        {
            get
            {
                return GetPackageType();
            }
        }
        public string DeviceSerialNumber
        {
            get
            {
                return _deviceSerialNumber;
            }
            set
            {
                _deviceSerialNumber = value;
            }
        }
        public byte[] RawData
        {
            get
            {
                return _rawData;
            }
            set
            {
                _rawData = value;
            }
        }
        public DateTime ArrivedDateTime
        {
            get
            {
                return _arrivedDateTime;
            }
            set
            {
                _arrivedDateTime = value;
            }
        }
        public string GroupName
        {
            get
            {
                return _groupName;
            }
            set
            {
                _groupName = value;
            }
        }
        public string Address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
            }
        }
        public int Model
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
            }
        }
        public int SubModel
        {
            get
            {
                return _submodel;
            }
            set
            {
                _submodel = value;
            }
        }

        protected abstract Packages GetPackageType();
        public abstract string DisplayText
        {
            get;
        }
    }

    public class UnknownPackage
        : FTDIPackage
    {
        public UnknownPackage()
            : base ()
        {
        }

        protected override Packages GetPackageType()
        {
            return Packages.Unknown;
        }

        /// <summary>
        /// These private redeclarations only forward to the base properties; being private, they
        /// leave outside code that reads GroupName or Address on an UnknownPackage reaching the
        /// public base members.
        /// </summary>
        private new string GroupName
        {
            get
            {
                return base.GroupName;
            }
            set
            {
                base.GroupName = value;
            }
        }
        private new string Address
        {
            get
            {
                return base.Address;
            }
            set
            {
                base.Address = value;
            }
        }
        
        public override string DisplayText
        {
            get
            {
                // Example: Model 2, SubModel 1, Address "07" and GroupName "A" give "<2.1> 07:A -
                // Unknown package."
                return string.Format("<{0}.{1}> {2}:{3} - Unknown package.", Model, SubModel, Address, GroupName);
            }
        }
        
    }
    public class GroupAck
        : FTDIPackage
    {
        private uint _qty = 0;

        public GroupAck()
            : base ()
        {
        }
        ~GroupAck()
        {
        }

        protected override Packages GetPackageType()
        {
            return Packages.GroupAck;
        }

        public override string DisplayText
        {
            get
            {
                // Example: Model 1, SubModel 0, Address "05", GroupName "B" and Qty 3 give "<1.0>
                // 05:B - Qty = 3".
                return string.Format("<{0}.{1}> {2}:{3} - Qty = {4}", Model, SubModel, Address, GroupName, Qty);
            }
        }

        /// <summary>
        /// As in UnknownPackage, only code inside GroupAck sees this forwarding Address; other code
        /// uses the base property.
        /// </summary>
        private new string Address
        {
            get
            {
                return base.Address;
            }
            set
            {
                base.Address = value;
            }
        }
        
        public uint Qty
        {
            get
            {
                return _qty;
            }
            set
            {
                _qty = value;
            }
        }
    }

    public class RegisterAck
        : FTDIPackage
    {
        private string _name = string.Empty;
        private string _id = string.Empty;
        /// <summary>
        /// Gender defaults to Male when no value is set.
        /// </summary>
        private Gender _gender = Gender.Male;

        public RegisterAck()
            : base ()
        {
        }
        ~RegisterAck()
        {
        }

        protected override Packages GetPackageType()
        {
            return Packages.RegisterAck;
        }

        public override string DisplayText
        {
            get
            {
                // ID, Name and Gender are joined by single spaces, so an empty Name leaves two
                // spaces between ID and Gender.
                return string.Format("<{0}.{1}> {2}:{3} - {4} {5} {6}", Model, SubModel, Address, GroupName, ID, Name, Gender);
            }
        }

        public Gender Gender
        {
            get
            {
                return _gender;
            }
            set
            {
                _gender = value;
            }
        }
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        public string ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
    }

    public class AnswerAck
        : FTDIPackage
    {
        private string _answer = string.Empty;

        public AnswerAck()
            : base ()
        {
        }
        ~AnswerAck()
        {
        }

        protected override Packages GetPackageType()
        {
            return Packages.AnswerAck;
        }

        public override string DisplayText
        {
            get
            {
                // Answer stays an empty string until set, so the text then ends with "Answer = "
                // and nothing after it.
                return string.Format("<{0}.{1}> {2}:{3} - Answer = {4}", Model, SubModel, Address, GroupName, Answer);
            }
        }

        public string Answer
        {
            get
            {
                return _answer;
            }
            set
            {
                _answer = value;
            }
        }
    }

    public class ButtonAck
        : FTDIPackage
    {
        private string _buttonId = string.Empty;

        public ButtonAck()
            : base ()
        {
        }
        ~ButtonAck()
        {
        }

        protected override Packages GetPackageType()
        {
            return Packages.ButtonAck;
        }

        public override string DisplayText
        {
            get
            {
                // ButtonID also defaults to empty, giving "Button ID = " with nothing after it
                // until it is set.
                return string.Format("<{0}.{1}> {2}:{3} - Button ID = {4}", Model, SubModel, Address, GroupName, ButtonID);
            }
        }

        public string ButtonID
        {
            get
            {
                return _buttonId;
            }
            set
            {
                _buttonId = value;
            }
        }
    }
}
