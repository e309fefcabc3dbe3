/*
 * Holds an order number, a name and a value; ToString returns Name, so list controls display the
 * name.
 */
namespace ValriNia.P700 {
    public class BusModeView {
        public int OrderNumber { set; get; }
        public string Name { set; get; }
        public string Value { set; get; }

        public override string ToString() {
            return this.Name;
        }
    }
}
