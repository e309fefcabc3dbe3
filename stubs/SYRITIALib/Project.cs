// Stands in for the host's type library interfaces (SYRITIALib): the host program can't be had.
// The project tree as the parts walk it: project, hardware, configurations, resources, tasks,
// program and function block instances, POUs and data types. Collections are 1-based and take
// a number or a name in Item. Only the members that the parts call are declared.
namespace SYRITIALib
{
    public interface Project
    {
        Hardware Hardware { get; }
        Pous Pous { get; }
        DataTypes DataTypes { get; }
        string GetLogicalNameOfActiveView();
    }

    public interface Hardware
    {
        Configurations Configurations { get; }
    }

    public interface Configurations
    {
        int Count { get; }
        Configuration Item(object Index);
    }

    public interface Configuration
    {
        string Name { get; }
        string Path { get; }
        string PlcType { get; }
        Resources Resources { get; }
    }

    public interface Resources
    {
        int Count { get; }
        Resource Item(object Index);
        Configuration Parent { get; }
    }

    public interface Resource
    {
        string Name { get; }
        string Path { get; }
        string ProcessorType { get; }
        Resources Parent { get; }
        Variables Variables { get; }
        IoGroups IoGroups { get; }
        Tasks Tasks { get; }
    }

    public interface Tasks
    {
        int Count { get; }
        Task Item(object Index);
    }

    public interface Task
    {
        ProgramInstances ProgramInstances { get; }
    }

    public interface ProgramInstances
    {
        int Count { get; }
        ProgramInstance Item(object Index);
    }

    public interface ProgramInstance
    {
        string Name { get; }
        string Type { get; }
        Variables Variables { get; }
        FbInstances FbInstances { get; }
    }

    public interface FbInstances
    {
        int Count { get; }
        FbInstance Item(object Index);
    }

    public interface FbInstance
    {
        string Name { get; }
        Variables Variables { get; }
    }

    public interface Pous
    {
        int Count { get; }
        Pou Item(object Index);
    }

    public interface Pou
    {
        string Name { get; }
        SyritiaObjectType PouType { get; }
        Variables Variables { get; }
    }

    public interface DataTypes
    {
        int Count { get; }
        DataType Item(object Index);
    }

    public interface DataType
    {
        string Name { get; }
        int GetSizeOnPlc(string PlcType, string ProcessorType);
        string GetSizePrefix(string PlcType, string ProcessorType);
    }
}
