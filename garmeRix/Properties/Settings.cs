using System.Configuration;

namespace garmeRix.Properties {
    
    internal sealed partial class Settings {
        
        /// <summary>
        /// Mono's settings provider writes a setting that still has its default value as empty, which
        /// reads back as nothing. Every setting is set to its value before the save, so that all of
        /// them keep it.
        /// </summary>
        public override void Save() {
            foreach (SettingsProperty property in this.Properties) {
                this[property.Name] = this[property.Name];
            }
            base.Save();
        }
    }
}
