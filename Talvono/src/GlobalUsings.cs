global using System.Collections.ObjectModel;
global using System.Windows.Input;
global using ReactiveUI;
