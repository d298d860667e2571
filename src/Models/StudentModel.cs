/*
 * Holds a student's id, name and age in plain fields with no validation and no change
 * notification. Id and age use Get/Set methods, while name is a property.
 */
namespace Models
{
    class StudentModel
    {
        int _id;
        string _name;

        int _age;

        public int GetId()
        {
            return this._id;
        }

        public void SetId(int value)
        {
            this._id = value;
        }

        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        public int GetAge()
        {
            return this._age;
        }

        public void SetAge(int value)
        {
            this._age = value;
        }

    }
}
