// Stands in for the host's type library interfaces (SYRITIALib): the host program can't be had.
// The callbacks the host makes to the add-in, as the parts implement them.
namespace SYRITIALib
{
    public interface ISyritiaProjectObserver2
    {
        void BeforeProjectOpen(string Name, ref bool Cancel);
        void AfterProjectOpen(string Name);
        void BeforeProjectClose(string Name, ref bool Cancel);
        void AfterProjectClose(string Name);
        void ProjectOpenComplete(string Name);
    }

    public interface ISyritiaVariableObserver2
    {
        void BeforeInsert(SyritiaObjectType ObjectType, ref Variable Variable, ref bool Cancel);
        void AfterInsert(SyritiaObjectType ObjectType, ref Variable Variable);
        void BeforeDelete(SyritiaObjectType ObjectType, Variable Variable, ref bool Cancel);
        void AfterDelete(SyritiaObjectType ObjectType, Variable Variable);
        void BeforeChange(SyritiaObjectType ObjectType, Variable OldVariable, ref Variable NewVariable, ref bool Cancel);
        void AfterChange(SyritiaObjectType ObjectType, Variable OldVariable, ref Variable NewVariable);
        void OnErrorCodeChanged(SyritiaObjectType ObjectType, ref Variable Variable);
        void BeforeMove(SyritiaObjectType ObjectType, Variable OldVariable, VariableGroup NewVariableGroup, ref bool Cancel);
        void AfterMove(SyritiaObjectType ObjectType, Variable NewVariable, VariableGroup OldVariableGroup);
    }

    public interface ISyritiaVariableGroupObserver
    {
        void BeforeInsert(SyritiaObjectType ObjectType, ref VariableGroup VariableGroup, ref bool Cancel);
        void AfterInsert(SyritiaObjectType ObjectType, ref VariableGroup VariableGroup);
        void BeforeDelete(SyritiaObjectType ObjectType, VariableGroup VariableGroup, ref bool Cancel);
        void AfterDelete(SyritiaObjectType ObjectType, VariableGroup VariableGroup);
        void BeforeChange(SyritiaObjectType ObjectType, VariableGroup OldVariableGroup, ref VariableGroup NewVariableGroup, ref bool Cancel);
        void AfterChange(SyritiaObjectType ObjectType, VariableGroup OldVariableGroup, ref VariableGroup NewVariableGroup);
    }
}
