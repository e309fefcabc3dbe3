// Stands in for the host's type library interfaces (SYRITIALib): the host program can't be had.
// Variables, variable groups and IO groups. Variables and IoGroups add to the parts' _Variables
// (087) and _IoGroups (027) what the parts call beyond those. Only called members are declared.
namespace SYRITIALib
{
    public interface Variables : _Variables
    {
        /// <summary>The owner: a resource, POU, program or FB instance, or a variable group.</summary>
        object Parent { get; }
    }

    public interface Variable
    {
        int Id { get; }
        string Name { get; set; }
        string DataType { get; set; }
        string Comment { get; set; }
        string InitialValue { get; set; }
        string IecAddress { get; set; }
        bool OPC { get; set; }
        SyritiaVariableBlockType BlockType { get; }
        Variables Parent { get; }
        VariableGroup Group { get; }
        object GetAttribute(int Id);
        void SetAttribute(int Id, object Value);
        void Delete();
    }

    public interface VariableGroups
    {
        int Count { get; }
        VariableGroup Item(object Index);
        VariableGroup Create(string Name);
        /// <summary>The Variables collection that holds the groups.</summary>
        object Parent { get; }
    }

    public interface VariableGroup
    {
        string Name { get; set; }
        VariableGroups Parent { get; }
        Variables Variables { get; }
        void Delete();
    }

    public interface IoGroups : _IoGroups
    {
    }

    public interface IoGroup
    {
        string Name { get; set; }
        string Comment { get; set; }
        string DriverName { get; set; }
        int Length { get; set; }
        int StartAddress { get; set; }
        void Delete();
    }
}
