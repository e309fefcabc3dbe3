using System;

#region AppDomainHandler

// -------------------------------------------------------------------
// DELEGATE: MyAppDomainUnloadDelegate
// 
// DESCRIPTION: Delegate that will be called upon unloading of an appDomain
// -------------------------------------------------------------------
public delegate void MyAppDomainUnloadDelegate( AppDomain MyAppDomain );

#endregion AppDomainHandler
