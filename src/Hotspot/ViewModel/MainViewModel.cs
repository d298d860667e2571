/*
 * Wraps a StudentModel for MVVM Light binding. StuName and StuAge forward reads and writes to the
 * model and raise change notifications under those names. ChangeStuCommand overwrites both values
 * through the same setters.
 */
using GalaSoft.MvvmLight;

using GalaSoft.MvvmLight.Command;

using Models;

namespace Hotspot.ViewModel
{
   public class MainViewModel : ViewModelBase
    {
        StudentModel student;

        public string StuName
        {
            get
            {
                return this.student.Name;
            }
            set
            {
                this.student.Name = value;
                this.RaisePropertyChanged("StuName");
            }
        }

        public int StuAge
        {
            get
            {
                return this.student.GetAge();
            }
            set
            {
                this.student.SetAge(value);
                this.RaisePropertyChanged("StuAge");
            }
        }

        public MainViewModel()
        {
            // The model must exist before the setters below run, because they dereference student.
            student = new StudentModel();
            this.StuName = "nihao";
            this.StuAge = 22;

            // Running the command assigns "Edited." and 100 through the properties, so two
            // PropertyChanged events fire, one for each property.
            ChangeStuCommand = new RelayCommand(() =>
            {
                this.StuName = "Edited.";

                this.StuAge = 100;

            });

        }

        public RelayCommand ChangeStuCommand { get; private set; }
    }
}
