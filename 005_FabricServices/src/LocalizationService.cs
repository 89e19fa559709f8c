/*
 * Turns English interface text into the employee's chosen language, and builds relative-time and
 * calendar labels from a clock service. Localize does the work for every string. It reads the
 * language number from preferences on each call. For 0 it passes the English through; for 1 or 2
 * it looks the text up in the Spanish or French table. It can then mask every character outside
 * {n} placeholders, and last it fills those placeholders with string.Format. The time and date
 * helpers compare a DateTime with the clock service's Now and send their chosen English phrase
 * back through Localize. The masking mode is copied from preferences once, at construction, and
 * after that changes only through SetDotMode.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Linq;
using Fabric.Services.Enums;

namespace Fabric.Services
{
    /// <summary>
    /// Every key is the literal English text that a caller hands to Localize, and this class holds
    /// no key table other than the two switch methods below. The two injected services are its only
    /// outside inputs. Preferences supply the language number and the starting masking mode. The
    /// date-time service supplies the current time for every relative or calendar comparison, so
    /// nothing here reads the system clock directly. Because the translations are switch cases in
    /// code, adding or changing one means editing this class, and the Spanish and French tables
    /// separately.
    /// </summary>
    public class LocalizationService : ILocalizationService
    {
        /// <summary>
        /// Kept for the life of the object and queried on every Localize and GetCultureForUser
        /// call. A change of EmployeeLanguage in preferences therefore shows up on the next lookup
        /// without building a new service. Its DotMode is different: it is read only once, in the
        /// constructor. After construction the two preference values behave differently, and a
        /// maintainer who expects both to be live will see masking lag behind.
        /// </summary>
        private IAppPrefsService _appPrefsService;
        /// <summary>
        /// The only source of "now" in this class. DurationSinceTime subtracts from its Now, and
        /// the today and yesterday tests in PreciseTimeWithDate and FriendlyDate compare against
        /// it. Swapping the implementation changes what every relative label reports, because none
        /// of these methods falls back to DateTime.Now. A fixed clock given here makes their output
        /// predictable for a known input.
        /// </summary>
        private IDateTimeService _dateTimeService;

        /// <summary>
        /// The masking mode that Localize applies after translation. The constructor replaces the
        /// initializer value, and after that only the SetDotMode overloads change it. Every mode
        /// other than None needs a character in _dotModeMap. If one is missing, the assignment
        /// still succeeds, and the failure appears on the next Localize call as a ServiceException,
        /// so a bad mode is reported far from where it was set.
        /// </summary>
        private DotMode _dotMode = DotMode.None;

        /// <summary>
        /// Returns the Spanish template for one English key and does nothing else. Placeholders
        /// such as {0} come back unfilled and unmasked, because formatting and masking live in
        /// Localize; a direct caller must run string.Format itself. C# rejects duplicate case
        /// labels, so each key maps to exactly one text. This table is independent of the French
        /// one. A key added to only one table makes Localize throw for the other language, and
        /// English mode never reads either table.
        /// </summary>
        public string LocalizeSpanish(string s)
        {
            // Case order has no effect on which branch runs, because every label is a distinct
            // constant. The entries are not sorted alphabetically, so finding one means searching
            // for its exact text. A new key can go anywhere before the default branch without
            // changing the behaviour of the others.
            switch (s)
            {
                // Counts use a separate key for each form: '1 cost code' for exactly one, '{0}
                // cost codes' for other numbers, and the lowercase 'no cost codes' further down
                // for zero. The table does no plural logic. The caller picks the key from the
                // count, and only the '{0}' form takes an argument. For example, Localize('{0}
                // cost codes', 3) in Spanish mode with no masking yields '3 códigos de coste'.
                case "1 cost code":
                    return "1 código de coste";
                case "1 employee clocked in":
                    return "1 empleado ha fichado su entrada";
                case "1 field note to send":
                    return "1 nota de trabajo para enviar";
                case "1 location":
                    return "1 lugar";
                case "1 time record to send":
                    return "1 ficha de trabajo para enviar";
                case "{0} cost codes":
                    return "{0} códigos de coste";
                // The Spanish puts 'Hace' before the number, a different word order from the
                // English key. string.Format fills placeholders by index, not by where they sit,
                // so a translation may move {0} anywhere in the sentence. DurationSinceTime
                // reaches this key at 172800 seconds and above. 172800 / 86400 = 2, which gives
                // 'Hace 2 días'.
                case "{0} days ago":
                    return "Hace {0} días";
                case "{0} employees clocked in":
                    return "{0} empleados han fichado su entrada";
                case "{0} field notes to send":
                    return "{0} notas de trabajo para enviar";
                case "{0} hours ago":
                    return "Hace {0} horas";
                case "{0} locations":
                    return "{0} lugares";
                case "{0} minutes ago":
                    return "Hace {0} minutos";
                case "{0} records to send":
                    return "{0} fichas para enviar";
                // Parentheses in a translation are plain text to string.Format; only braces have a
                // special meaning. '(s)' therefore passes through untouched, and an argument of 4
                // gives '4 seleccionado(s)'. The French entry instead always uses the plural form,
                // whatever number is passed.
                case "{0} selected":
                    return "{0} seleccionado(s)";
                case "{0} time records to send":
                    return "{0} fichas de trabajo para enviar";
                // Whole sentences serve as keys, so the English text in the calling code and this
                // label must match exactly, down to the final period. In English mode the key is
                // echoed without any lookup. A wording change that breaks the match therefore only
                // surfaces after switching to Spanish or French, as the default-branch exception,
                // and not in English testing.
                case "A GPS position fix is required to clock in or out. Make sure that you have a clear view of the sky and try again.":
                    return
                        "Para fichar la entrada o la salida, es necesario tener una ubicación del GPS. Asegúrate de tener una vista despejada del cielo e inténtalo de nuevo.";
                case "Comment is required":
                    return "Comentario obligatorio";
                // Several keys can produce the same text. 'Edit' here and 'Change' further down
                // both give 'Editar'. The mapping therefore cannot be run backwards: a translated
                // string does not tell which key produced it, so any code that needs the key must
                // keep the English text itself.
                case "Add":
                    return "Añadir";
                case "Edit":
                    return "Editar";
                case "All cost codes":
                    return "Todos los códigos de coste";
                case "All employees":
                    return "Todos los empleados";
                case "All equipment":
                    return "Todo el equipamiento";
                case "All expense types":
                    return "Todos los tipos de gasto";
                case "All locations":
                    return "Todos los lugares";
                case "All materials":
                    return "Todos los materiales";
                // {0} survives both translation and masking. ReplaceNonInsertions keeps any digits
                // wrapped in braces. In Star mode this template becomes a row of stars with '{0}'
                // still at the same offset, and string.Format can still insert the argument into
                // it.
                case "An error has occurred. Contact support at {0}.":
                    return "Se ha producido un error. Contacta con la asistencia en el {0}.";
                // Month and weekday names exist as keys for callers that localize them by name.
                // The date helpers in this class do not use these entries. ToMediumDateFormat
                // takes its month and day names from CultureInfo, so in the date helpers those
                // names follow the culture and not this table.
                case "April":
                    return "Abril";
                case "Are you sure you want to clock in a crew with {0} employees?":
                    return "¿Seguro que quieres fichar la entrada de un equipo con {0} empleados?";
                case "Are you sure you want to clock out a crew with {0} employees?":
                    return "¿Seguro que quieres fichar la salida de un equipo con {0} empleados?";
                case "Are you sure you want to delete this record?":
                    return "¿Seguro que quieres eliminar esta ficha?";
                case "August":
                    return "Agosto";
                case "Back":
                    return "Volver";
                case "Cancel":
                    return "Cancelar";
                case "Cannot clock in or out in the future":
                    return "No se puede fichar la entrada o salida en una fecha futura";
                // The 2 here is literal text in both the key and the translation, not a
                // placeholder, and the Spanish spells it out as 'dos'. Changing the limit
                // therefore means editing the English key wherever it is used, and both
                // translations. No argument carries the number, so nothing updates it
                // automatically.
                case "Cannot clock in or out more than 2 weeks in the past":
                    return "No se puede fichar la entrada o salida en una fecha anterior a hace dos semanas";
                case "Checking account":
                    return "Cuenta de usuario";
                case "Choose cost code":
                    return "Elegir código de coste";
                case "Choose employee":
                    return "Elegir empleado";
                case "Choose employee or crew":
                    return "Elegir empleado o equipo";
                case "Choose equipment":
                    return "Elegir equipamiento";
                case "Choose location":
                    return "Elegir lugar";
                case "Clear":
                    return "Borrar";
                case "Clock in":
                    return "Fichar la entrada";
                case "Clock in for":
                    return "Fichar la entrada para";
                case "Clock in successful!":
                    return "¡Has fichado la entrada correctamente!";
                case "Clock in timed out":
                    return "Tiempo para fichar la entrada agotado";
                case "Clock out":
                    return "Fichar la salida";
                case "Clock out successful!":
                    return "¡Has fichado la salida correctamente!";
                case "Clock out timed out":
                    return "Tiempo para fichar la salida agotado";
                case "Clocked in":
                    return "Ha fichado su entrada";
                case "Clocking in":
                    return "Fichando la entrada";
                case "Clocking out":
                    return "Fichando la salida";
                case "Clocking in took too long. You are not clocked in. Try again.":
                    return "Se ha tardado mucho en fichar la entrada. No has fichado todavía. Inténtalo de nuevo.";
                case "Clocking out took too long. You are not clocked out. Try again.":
                    return "Se ha tardado mucho en fichar la salida. No has fichado todavía. Inténtalo de nuevo.";
                case "Cloud Service email or password is incorrect. Verify settings and try again.":
                    return
                        "El correo o la contraseña del servicio en la nube son incorrectos. Verifica los ajustes e inténtalo de nuevo.";
                case "Comment":
                    return "Comentario";
                case "Comment (optional)":
                    return "Comentario (opcional)";
                case "Company Setup Code not found. Contact your office for assistance.":
                    return
                        "No se ha encontrado el código de configuración de la empresa. Contacta con tu oficina para recibir ayuda.";
                case "Company account disabled. Contact your office for assistance.":
                    return "Cuenta de la empresa desactivada. Contacta con tu oficina para recibir ayuda.";
                case "Confirmation":
                    return "Confirmación";
                case "Continue":
                    return "Continuar";
                // 'Cost code' and the next key, 'Cost Code', differ only in one capital letter and
                // are separate entries with their own translations. The switch never ignores case.
                // Each capitalization a caller may pass needs its own case here and in the French
                // table, or that form throws.
                case "Cost code":
                    return "Código de coste";
                case "Cost Code":
                    return "Código de Coste";
                case "Cost code groups":
                    return "Grupos de códigos de coste";
                case "Cost codes":
                    return "Códigos de coste";
                case "Crew Name":
                    return "Nombre del Equipo";
                case "Crew clock":
                    return "Fichar equipo";
                case "Crews":
                    return "Equipos";
                case "Crews may not be over {0} employees":
                    return "Los equipos no pueden superar los {0} empleados";
                // Two placeholders: {0} takes the first argument and {1} the second. With (10, 3)
                // the result reads 'Los equipos no pueden superar los 10 empleados. Quita 3
                // empleados para continuar.' Passing only one argument makes string.Format throw
                // FormatException, because index 1 has no value. Extra arguments are accepted and
                // ignored.
                case "Crews may not be over {0} employees. Uncheck {1} employees to continue.":
                    return "Los equipos no pueden superar los {0} empleados. Quita {1} empleados para continuar.";
                case "Currently sending data. Try again in a few moments":
                    return "Enviando datos. Inténtalo de nuevo en unos minutos.";
                case "Date & time":
                    return "Fecha y hora";
                case "December":
                    return "Diciembre";
                case "Delete record":
                    return "Eliminar ficha";
                case "Delete":
                    return "Eliminar";
                case "Do you want to delete this time record?":
                    return "¿Quieres eliminar esta ficha de trabajo?";
                case "Done":
                    return "Listo";
                case "Employee":
                    return "Empleado";
                case "Employees":
                    return "Empleados";
                case "End Meal Break":
                    return "Finalizar descanso para comer";
                case "Equipment":
                    return "Equipamiento";
                case "Equipment groups":
                    return "Grupos de equipamiento";
                case "Expense types":
                    return "Tipos de gasto";
                case "February":
                    return "Febrero";
                case "Find":
                    return "Buscar";
                case "Finishing...":
                    return "Terminando...";
                case "Friday":
                    return "Viernes";
                case "Go":
                    return "Entrar";
                case "History":
                    return "Historial";
                case "Invalid time zone":
                    return "Huso horario no válido";
                case "January":
                    return "Enero";
                case "July":
                    return "Julio";
                case "June":
                    return "Junio";
                // Arguments reach string.Format as objects. Localize passes no format provider and
                // the placeholder has no format part, so an argument that is not already a string
                // is formatted with the current culture's default format. A DateTime passed here
                // would therefore show both date and time unless the caller formats it to a string
                // first.
                case "Just a reminder you should take your meal break by {0}.":
                    return "Recordatorio de que tienes que tomar un descanso para comer a las {0}.";
                case "Just a reminder your meal break ends at {0}.":
                    return "Recordatorio de que tu descanso para comer termina a las {0}.";
                case "Kinds":
                    return "Tipos";
                case "Large crew":
                    return "Equipo grande";
                case "Location groups":
                    return "Grupos de lugar";
                case "Location required":
                    return "Lugar obligatorio";
                case "Location Services required":
                    return "Servicios de ubicación obligatorios";
                case "This app must have permission for Location Services in order to clock in or out":
                    return "La aplicación necesita acceder a los servicios de ubicación para poder fichar";
                case "Location Services must be turned on in order to clock in or out":
                    return "Los servicios de ubicación deben estar activados para poder fichar";
                case "Location":
                    return "Lugar";
                case "Locations":
                    return "Lugares";
                case "Logout":
                    return "Cerrar sesión";
                case "Map has not been updated":
                    return "El mapa no se ha actualizado";
                case "March":
                    return "Marzo";
                case "Materials":
                    return "Materiales";
                case "May":
                    return "Mayo";
                case "Me":
                    return "Yo";
                case "Meal Break":
                    return "Descanso para comer";
                case "Meal break ends soon":
                    return "El descanso para comer termina pronto";
                case "Monday":
                    return "Lunes";
                case "My cost code":
                    return "Mi código de coste";
                case "My location":
                    return "Mi lugar";
                case "Name":
                    return "Nombre";
                case "New":
                    return "Nuevo";
                case "Next":
                    return "Siguiente";
                case "No cost codes available":
                    return "No hay códigos de coste disponibles";
                case "No cost codes available for this location. Contact your office for assistance.":
                    return
                        "No hay códigos de coste disponibles para este lugar. Contacta con tu oficina para recibir ayuda.";
                case "No cost codes available. Contact your office for assistance.":
                    return "No hay códigos de coste disponibles. Contacta con tu oficina para recibir ayuda.";
                case "No employees found":
                    return "No se han encontrado empleados";
                case "No employees available":
                    return "No hay empleados disponibles";
                case "No employees available. Contact your office for assistance.":
                    return "No hay empleados disponibles. Contacta con tu oficina para recibir ayuda.";
                case "No equipment available":
                    return "No hay equipamiento disponible";
                case "No equipment available. Contact your office for assistance.":
                    return "No hay equipamiento disponible. Contacta con tu oficina para recibir ayuda.";
                case "No expense types available. Contact your office for assistance.":
                    return "No hay tipos de gasto disponibles. Contacta con tu oficina para recibir ayuda.";
                case "No items available. Contact your office for assistance.":
                    return "No hay elementos disponibles. Contacta con tu oficina para recibir ayuda.";
                case "No locations available":
                    return "No hay lugares disponibles";
                case "No locations available. Contact your office for assistance.":
                    return "No hay lugares disponibles. Contacta con tu oficina para recibir ayuda.";
                case "No locations or cost codes. Contact your office for assistance.":
                    return
                        "No hay lugares o códigos de coste. Contacta con tu oficina para recibir ayuda.";
                case "No materials available. Contact your office for assistance.":
                    return "No hay materiales disponibles. Contacta con tu oficina para recibir ayuda.";
                case "No results":
                    return "No hay resultados";
                case "November":
                    return "Noviembre";
                case "October":
                    return "Octubre";
                case "OK":
                    return "Aceptar";
                case "Permission required":
                    return "Permiso obligatorio";
                case "Photo":
                    return "Foto";
                case "Please wait":
                    return "Espera";
                case "Recents":
                    return "Recientes";
                case "Response from the Cloud Service could not be parsed. Contact support at {0}.":
                    return
                        "No se ha podido analizar la respuesta del servicio en la nube. Contacta con la asistencia en el {0}.";
                case "Response from the Cloud Service was not recognized. Contact support at {0}.":
                    return
                        "No se ha reconocido la respuesta del servicio en la nube. Contacta con la asistencia en el {0}.";
                case "Saturday":
                    return "Sábado";
                case "Save":
                    return "Guardar";
                case "Saving {0}":
                    return "Guardando {0}";
                case "Saving...":
                    return "Guardando...";
                case "Search":
                    return "Buscar";
                case "Select at least 1 employee":
                    return "Selecciona al menos a 1 empleado";
                case "Select who to clock in":
                    return "Selecciona quién tiene que fichar la entrada";
                case "Select who to clock out":
                    return "Selecciona quién tiene que fichar la salida";
                case "Sending...":
                    return "Enviando...";
                case "September":
                    return "Septiembre";
                case "Settings":
                    return "Ajustes";
                case "Skip":
                    return "Omitir";
                case "Sorry, we ran into a problem. Contact support at {0}.":
                    return "Se ha producido un problema. Contacta con la asistencia en el {0}.";
                case "Speak":
                    return "Hablar";
                case "Stop":
                    return "Salir";
                case "Sunday":
                    return "Domingo";
                case "Team View":
                    return "Vista de equipo";
                case "Team View is not currently available":
                    return "La vista de equipo no está disponible en estos momentos";
                case "Team View requires an Internet connection":
                    return "La vista de equipo requiere una conexión a internet";
                case "The clock on this device is incorrect. Set the correct time via the Settings app and try again.":
                    return
                        "La hora de este dispositivo es incorrecta. Configura bien el reloj en los ajustes e inténtalo de nuevo.";
                case "The time cannot be set into the future":
                    return "La hora no puede configurarse en una fecha futura";
                case "The time cannot be set to more than 2 weeks ago":
                    return "La hora no puede configurarse en una fecha anterior a hace dos semanas";
                case "No cost codes available. Sync and try again.":
                    return "No hay códigos de coste disponibles. Sincroniza e inténtalo de nuevo.";
                case "No crews":
                    return "No hay equipos";
                case "No locations available. Sync and try again.":
                    return "No hay lugares disponibles. Sincroniza e inténtalo de nuevo.";
                case "No locations or cost codes. Sync and try again.":
                    return "No hay lugares o códigos de coste. Sincroniza e inténtalo de nuevo.";
                case "No matches":
                    return "No hay coincidencias";
                case "No recent items":
                    return "No hay elementos recientes";
                case "No time records":
                    return "No hay fichas de trabajo";
                case "There is insufficient coverage to make a connection. Try again later.":
                    return "No hay suficiente cobertura para realizar la conexión. Inténtalo de nuevo más tarde.";
                case "No one is clocked in right now":
                    return "Nadie ha fichado la entrada hasta ahora";
                case "There was a problem preparing your records to be sent. Contact support at {0}.":
                    return
                        "Se ha producido un problema al preparar el envío de las fichas. Contacta con la asistencia en el {0}.";
                case "This Company Setup Code is expired. Contact your office for assistance.":
                    return
                        "Este código de configuración de la empresa ha caducado. Contacta con tu oficina para recibir ayuda.";
                case "This crew":
                    return "Este equipo";
                case "This group":
                    return "Este grupo";
                case "List is empty":
                    return "Esta lista está vacía";
                case "This time record has already been synced and can no longer be deleted":
                    return "Esta ficha de trabajo ya se había sincronizado y no se puede eliminar";
                case "This time record has already been synced. Changes were not saved.":
                    return "Esta ficha de trabajo ya se había sincronizado. Los cambios no se han guardado.";
                case "Thursday":
                    return "Jueves";
                case "Time Record":
                    return "Ficha de trabajo";
                case "Today":
                    return "Hoy";
                case "Tuesday":
                    return "Martes";
                case "Unable to activate. Check that all your serial numbers have been entered into TimeSummit and try again.":
                    return
                        "No se ha podido activar. Comprueba que todos los números de serie se han introducido en TimeSummit e inténtalo de nuevo.";
                case "Unable to connect to Internet. Verify connection and try again.":
                    return "Sin conexión a internet. Comprueba la conexión e inténtalo de nuevo.";
                case "Unknown":
                    return "Desconocido";
                case "Upcoming meal break":
                    return "Próximo descanso para comer";
                case "Update data from your office could not be processed. Contact support at {0}.":
                    return
                        "No se ha podido procesar la actualización de los datos de tu oficina. Contacta con la asistencia en el {0}.";
                // 'Updated {0}', the plain 'Updated' just below it and the lowercase 'updated {0}'
                // further down are three distinct keys. Looking up a placeholder key without
                // arguments still succeeds in the switch, but Localize then throws FormatException
                // from string.Format, because {0} has no value to fill it.
                case "Updated {0}":
                    return "Actualizado {0}";
                case "Updated":
                    return "Actualizado";
                case "Updating...":
                    return "Actualizando...";
                case "User account disabled. Contact your office for assistance":
                    return "Cuenta de usuario desactivada. Contacta con tu oficina para recibir ayuda.";
                case "Verify time":
                    return "Comprobar hora";
                case "View":
                    return "Ver más";
                case "Wednesday":
                    return "Miércoles";
                case "Who/What/Where":
                    return "Quién/Qué/Dónde";
                case "Yesterday":
                    return "Ayer";
                case "You are not in an approved time zone. Contact your supervisor for directions on how to resolve.":
                    return
                        "No estás en un huso horario aceptado. Contacta con tu supervisor para saber cómo solucionar el problema.";
                case "You do not have permission to see any other employees. Contact your office for assistance.":
                    return
                        "No tienes permiso para ver a otros empleados. Contacta con tu oficina para recibir ayuda.";
                case "Your IP address is not permitted to access the selected Cloud Service server":
                    return "Tu dirección IP no tiene permiso para acceder al servidor de los servicios en la nube seleccionado";
                case "Your office must first setup the Cloud Service within TimeSummit before you can sync MitaTo Mobile":
                    return "Tu oficina debe configurar primero el servicio en la nube de TimeSummit antes de que puedas sincronizar MitaTo Mobile";
                case "Your office must first upgrade TimeSummit to 3.11 before you can sync MitaTo Mobile":
                    return "Tu oficina debe actualizarse primero a TimeSummit 3.11 antes de que puedas sincronizar MitaTo Mobile";
                case "Your office must upgrade their TimeSummit software to work with MitaTo Mobile":
                    return "Tu oficina debe actualizar su software de TimeSummit para trabajar con MitaTo Mobile";
                case "Your records couldn't be validated by the Cloud Service. Contact support at {0}.":
                    return "El servicio en la nube no ha podido validar tus fichas. Contacta con la asistencia en el {0}.";
                // These fixed phrases are the keys DurationSinceTime chooses between, together
                // with 'just now', 'an hour ago', 'a day ago' and the numbered '… ago' forms. If
                // the wording of any of them changes in that method, the same new key must be
                // added here and in the French table. Otherwise Spanish and French users get an
                // exception where English users still see a label.
                case "a minute ago":
                    return "hace un minuto";
                case "an hour ago":
                    return "hace una hora";
                case "a day ago":
                    return "hace un día";
                // Spanish keeps the English index order, 'en {0} por {1}', while other entries,
                // such as the clocked-by sentences, reorder the indexes. Each translation decides
                // for itself where each index goes. The caller's argument order stays the same for
                // every language.
                case "at {0} for {1}":
                    return "en {0} por {1}";
                case "day":
                    return "día";
                case "hour":
                    return "hora";
                case "just now":
                    return "ahora mismo";
                case "minute":
                    return "minuto";
                case "never synced":
                    return "ninguna sincronización";
                case "no cost codes":
                    return "ningún código de coste";
                case "No employees clocked in":
                    return "Ningún empleado ha fichado la entrada";
                case "no employees working":
                    return "ningún empleado trabajando";
                // Zero has its own lowercase keys, like this one, 'no locations' and 'no records
                // to send'. Count-driven text can therefore come from three keys: zero, one and
                // many. None of the zero forms takes an argument, so a caller must not pass the
                // count to them expecting it to appear.
                case "no field notes to send":
                    return "ninguna nota de trabajo para enviar";
                case "no locations":
                    return "ningún lugar";
                case "no records to send":
                    return "no hay fichas para enviar";
                case "no time records to send":
                    return "no hay fichas de trabajo para enviar";
                case "none":
                    return "ninguno";
                case "not available":
                    return "no disponible";
                case "Not available":
                    return "No disponible";
                // PreciseTimeWithDate places this word between a time and a date, so Spanish
                // output reads '<time> el <date>'. Like all text, it is masked in a masking mode
                // and becomes two mask characters. The French entry returns only a space.
                case "on":
                    return "el";
                case "updated {0}":
                    return "actualizado {0}";
                case "Update":
                    return "Actualizar";
                case "Change":
                    return "Editar";
                case "Clock for":
                    return "Fichar la entrada para";
                case "Confirm":
                    return "Confirmar";
                case "Current time":
                    return "Hora actual";
                // Entries that hold only symbols or a format, like this one and the 'h', 'm', '-'
                // and '?' keys below, map to themselves. They still need a case. Any key missing
                // from the switch reaches the default branch and throws in Spanish mode, even when
                // the text needs no change.
                case "{0} – {1}":
                    return "{0} – {1}";
                case "h":
                    return "h";
                case "m":
                    return "m";
                case "-":
                    return "-";
                case "?":
                    return "?";
                case "Current as of: {0}":
                    return "Actualizada hace: {0}";
                case "now":
                    return "ahora";
                case "It is before your allowed clock in time. Clock in again at {0}.":
                    return "Todavía es temprano para poder fichar la entrada. Vuelve a fichar a la(s) {0}.";
                case "Reg":
                    return "Reg";
                case "Total":
                    return "Total";
                // Abbreviations have their own keys, separate from any full form. 'OT1' becomes
                // 'EXT1' here and 'SUP1' in French, and 'Reg' stays 'Reg' here but becomes 'Nrm'
                // in French. The translated short text can be longer than the English, so this
                // class gives a caller no guarantee about width.
                case "OT1":
                    return "EXT1";
                case "OT2":
                    return "EXT2";
                case "No Location":
                    return "Sin lugar";
                case "No Cost Code":
                    return "Sin código de coste";
                case "Time Clock":
                    return "Reloj de fichar";
                case "Time Card":
                    return "Ficha de control";
                case "In":
                    return "Ent.";
                case "Out":
                    return "Sal.";
                case "Loc":
                    return "Lugar";
                case "Use arrows to change the date range.":
                    return "Usa las flechas para cambiar el intervalo de fechas.";
                case "Tap arrow to see punch details.":
                    return "Toca la flecha para ver los detalles del fichaje.";
                case "Select to see other employee time.":
                    return "Toca este icono para ver las fichas de tiempo de otros empleados.";
                case "Tap to update time card information.":
                    return "Toca este icono para actualizar la información de la ficha de control.";
                case "Got it!":
                    return "Aceptar";
                case "Sync":
                    return "Sinc.";
                case "Sync needed":
                    return "Sinc. necesaria";
                case "Internet not available.":
                    return "Sin conexión a Internet.";
                case "There was a problem, try again.":
                    return "Hubo un problema. Inténtalo de nuevo.";
                case "Time":
                    return "Hora";
                case "CC":
                    return "CC";
                case "Accept":
                    return "Accept";
                case "1 collection to send":
                    return "1 recopilación para enviar";
                case "1 time record":
                    return "1 ficha de trabajo";
                // Even a singular key can carry a placeholder: the count is fixed in the text and
                // {0} holds some other value. The plural key '{0} time records, {1}' moves that
                // value to index 1. A caller switching between the two keys must also move the
                // argument: ('1 time record, {0}', x) for one, but ('{0} time records, {1}', n, x)
                // for more.
                case "1 time record, {0}":
                    return "1 ficha de trabajo, {0}";
                case "All collections sent":
                    return "Todas las recopilaciones enviadas";
                case "Battery is Low":
                    return "Batería baja";
                case "Battery is OK":
                    return "Batería buena";
                case "Battery is {0}":
                    return "Batería {0}";
                case "Bluetooth Started":
                    return "Bluetooth activado";
                case "Bluetooth Stopped":
                    return "Bluetooth desactivado";
                case "Choose a location to continue":
                    return "Elije un lugar para continuar";
                case "Clock Reset":
                    return "Restablecimiento del reloj";
                case "Connecting to JobClock":
                    return "Conectando con JobClock";
                case "Daylight Savings Backward":
                    return "Horario de verano";
                case "Daylight Savings Forward":
                    return "Horario de invierno";
                case "Disconnecting":
                    return "Desconectando";
                case "Identify a JobClock to continue":
                    return "Identifica un JobClock para continuar";
                case "Keytab":
                    return "Keytab";
                case "Low":
                    return "Baja";
                case "New Time":
                    return "Hora nueva";
                case "No JobClocks found":
                    return "Ningún JobClock encontrado";
                case "Previous Time":
                    return "Hora anterior";
                case "Reading JobClock":
                    return "Leyendo el JobClock";
                case "The JobClock will be moved from {0} to {1}":
                    return "El JobClock se moverá de {0} a {1}";
                case "There was a problem reading the JobClock":
                    return "Se ha producido un problema al leer el JobClock";
                case "This JobClock ({0}) is assigned to {1}":
                    return "Este JobClock ({0}) está asignado a {1}";
                case "This JobClock ({0}) is not assigned to a location":
                    return "Este JobClock ({0}) no está asignado a un lugar";
                case "This device doesn't have Bluetooth":
                    return "Este dispositivo no tiene Bluetooth";
                case "Turn on Bluetooth to connect to a JobClock":
                    return "Activa Bluetooth para conectarse a un JobClock";
                case "Turn on the Location permission for this app to connect to a JobClock":
                    return
                        "Activa los permisos de ubicación para esta aplicación para conectarse a un JobClock";
                case "{0} time records, {1}":
                    return "{0} fichas de trabajo, {1}";
                // Lowercase fragments such as 'record' and 'records' are separate from the
                // capitalized 'Records' below. A fragment localized on its own goes through
                // Localize like any other key. When it is then passed into another template as an
                // argument, it arrives already translated and, in a masking mode, already masked;
                // the outer template's masking does not touch it again.
                case "record":
                    return "ficha";
                case "records":
                    return "fichas";
                case "Records":
                    return "Fichas";
                case "This JobClock ({0}) cannot be moved because it is not assigned to a location. Use the Identify feature to assign it to a location.":
                    return
                        "Este JobClock ({0}) no se puede mover porque no está asignado a un lugar. Usa la función Identificar para asignarlo a un lugar.";
                case "{0} collections to send":
                    return "{0} recopilaciones para enviar";
                case "{0} time records":
                    return "{0} fichas de trabajo";
                // Takes four arguments. The Spanish rearranges the words around {1} but keeps all
                // four indexes, so the call is the same in every language. If a translation left
                // out an index, that argument would simply go unused, because string.Format
                // ignores arguments no placeholder refers to.
                case "Collected {0} time {1} from {2} ({3})":
                    return "Recopilada(s) {0} {1} de trabajo de {2} ({3})";
                case "Collected {0} time {1} from {2}":
                    return "Recopilada(s) {0} {1} de trabajo de {2}";
                case "Collection Details":
                    return "Información de la recopilación";
                case "Collect":
                    return "Recopilar";
                case "Identify":
                    return "Identificar";
                case "Move JobClock":
                    return "Mueve el JobClock";
                case "Recollect":
                    return "Recopilar";
                case "Assign":
                    return "Asignar";
                case "Choose Location":
                    return "Elegir ubicación";
                case "Details":
                    return "Detalles";
                case "No collections":
                    return "Sin recopilaciones";
                case "No records":
                    return "Sin registros";
                case "Recollect Now":
                    return "Recopilar ahora";
                case "Step 1: Identify the JobClock to move":
                    return "Paso 1: Identificar el JobClock para moverlo";
                case "Step 2: Choose the new location":
                    return "Paso 2: Elegir la ubicación nueva";
                case "Step 3: Verify when the JobClock was moved":
                    return "Paso 3: Verificar cuándo se movió el JobClock";
                case "This will recollect time records. It should only be done when absolutely necessary":
                    return
                        "Esto recopilará las fichas de trabajo. Esto solo se debe hacer cuando sea absolutamente necesario.";
                case "It looks like you're clocked out. Do you want to clock out anyway?":
                    return
                        "Parece que ya has fichado la salida. ¿Quieres fichar la salida de todos modos?";
                case "Recollect Last 2 Weeks":
                    return "Recopilar las dos últimas semanas";
                case "Recollect Last 1 Month":
                    return "Recopilar el último mes";
                case "Recollect Last 2 Months":
                    return "Recopilar los dos últimos meses";
                case "Battery":
                    return "Batería";
                case "Date":
                    return "Fecha";
                // The version ending in ' ({5})' below is a separate key that needs six arguments.
                // Choosing between the two keys is up to the caller. Passing only five arguments
                // to the six-placeholder key makes string.Format throw FormatException.
                case "Collected {0} time {1} between {2} and {3} from {4}":
                    return "Recopilada(s) {0} {1} de trabajo entre la(s) {2} y la(s) {3} desde {4}";
                case "Collected {0} time {1} between {2} and {3} from {4} ({5})":
                    return "Recopilada(s) {0} {1} de trabajo entre la(s) {2} y la(s) {3} desde {4} ({5})";
                case "Collected":
                    return "Recopilada(s)";
                case "Approve":
                    return "Aprobar";
                case "Unapprove":
                    return "Desaprobar";
                case "Approved":
                    return "Aprobadas";
                case "Unapproved":
                    return "No aprobada";
                case "Time Card Problems":
                    return "Problemas con la ficha de control";
                case "Missing Cost Code":
                    return "Falta el código de coste";
                case "Missing Location":
                    return "Falta el lugar";
                case "Missing In Punch":
                    return "Falta el fichaje de entrada";
                case "Missing Out Punch":
                    return "Falta el fichaje de salida";
                case "Overlapping Time":
                    return "Tiempo solapado";
                case "Problem with Punch":
                    return "Problema con el fichaje";
                case "Your device needs to be online to approve. Please try again when you have an Internet connection.":
                    return "Tu dispositivo tiene que tener conexión para aprobar. Inténtalo de nuevo cuando tengas conexión a Internet.";
                case "Try Again":
                    return "Intentar de nuevo";
                case "Time Cards":
                    return "Fichas de control";
                case "Approvals":
                    return "Aprobaciones";
                case "Unable to approve":
                    return "No se puede aprobar";
                case "Unable to unapprove":
                    return "No se puede desaprobar";
                case "Sign here":
                    return "Firma aquí";
                case "Signature is required.":
                    return "Se necesita una firma.";
                case "Submit":
                    return "Enviar";
                case "The JobClock has been assigned to {0} as of {1}":
                    return "El JobClock se ha asignado a {0} a partir del {1}";
                case "Schedules":
                    return "Horarios";
                case "1 shift":
                    return "1 turno";
                case "{0} shifts":
                    return "{0} turnos";
                case "No schedule to display":
                    return "No hay horario que mostrar";
                case "Schedule not available while offline":
                    return "Los horarios no están disponibles sin conexión";
                case "INSIDE GEOFENCE":
                    return "EN LA GEOVALLA";
                case "ALL LOCATIONS":
                    return "TODOS LOS LUGARES";
                case "Warning!":
                    return "¡Atención!";
                case "Warning":
                    return "Atención";
                case "Outside Geofence":
                    return "Fuera de la geovalla";
                case "Your organization requires you to be within a geofence to clock in.":
                    return "Tu organización requiere que estés dentro de la geovalla para registrar la entrada";
                case "Your organization requires you to be within a geofence to clock out.":
                    return "Tu organización requiere que estés dentro de la geovalla para fichar la salida.";
                // Single quotes are ordinary text to string.Format, so the field name comes out
                // wrapped in quotes. Only a literal brace in a translation would need doubling as
                // '{{' or '}}'. An unescaped single brace added to any entry would make every
                // Localize call for that key throw.
                case "The '{0}' field is required":
                    return "El campo '{0}' es obligatorio";
                case "A number is required in the '{0}' field":
                    return "Se requiere un número en el campo '{0}'";
                case "At least one checkbox must be selected":
                    return "Se debe seleccionar al menos una casilla";
                case "Choose one item from the '{0}' field":
                    return "Elige un elemento del campo '{0}'";
                case "Choose one or more items from the '{0}' field":
                    return "Elige uno o más elementos del campo '{0}'";
                case "You are clocking in outside any known Geofence.":
                    return "Estás fichando la entrada fuera de una geovalla conocida";
                case "You are clocking out outside any known Geofence.":
                    return "Estás fichando la salida fuera de una geovalla conocida.";
                case "Please explain":
                    return "Explícalo";
                case "Geofence Warning":
                    return "Aviso de geovalla";
                case "Directions":
                    return "Direcciones";
                case "No address information provided":
                    return "No se proporcionó información de dirección.";
                case "Partial addresses may give inaccurate map results":
                    return "Direcciones parciales pueden dar resultados de mapas inexactos.";
                case "Add Time":
                    return "Añadir tiempo";
                case "Closed":
                    return "Cerrado";
                case "Select Location":
                    return "Seleccionar ubicación";
                case "Select Cost Code":
                    return "Seleccionar código de coste";
                case "Select Equipment":
                    return "Seleccionar equipamiento";
                case "Select Date":
                    return "Seleccionar fecha";
                case "Select Time":
                    return "Seleccionar tiempo";
                case "Adding Time":
                    return "Añadiendo tiempo";
                case "Updating time card":
                    return "Actualizando ficha de control";
                case "Changed":
                    return "Cambiado";
                case "Time span cannot be greater than {0} hours":
                    return "El tiempo de duración no puede ser superior a {0} horas";
                case "Time span is greater than {0} hours":
                    return "El tiempo de duración es mayor de {0} horas";
                case "Delete Time?":
                    return "¿Borrar tiempo?";
                case "Are you sure you want to delete this? Deleting time cannot be undone.":
                    return
                        "¿Seguro que quieres borrar esto? Eliminar el tiempo es una acción que no se puede deshacer.";
                case "Saving time":
                    return "Guardando tiempo";
                case "Start Date":
                    return "Fecha de inicio";
                case "Stop Date":
                    return "Fecha de fin";
                case "Start Time":
                    return "Tiempo de inicio";
                case "Stop Time":
                    return "Tiempo de fin";
                case "Edit Time":
                    return "Editar tiempo";
                case "You've entered an invalid time":
                    return "Has introducido un tiempo no válido";
                case "Your time card is taking longer than expected to update, please check back later":
                    return "La ficha de control está tardando más tiempo del esperado en actualizarse. Inténtalo de nuevo más tarde.";
                case "Your device needs to be online to add time, please try again when you have an Internet connection.":
                    return
                        "Es necesario que el dispositivo tenga conexión a internet para añadir el tiempo. Inténtalo de nuevo cuando tengas conexión.";
                case "Your device needs to be online to add/edit or delete time, please try again when you have an Internet connection.":
                    return "Es necesario que el dispositivo tenga conexión a internet para añadir, editar o eliminar el tiempo. Inténtalo de nuevo cuando tengas conexión.";
                case "Your device needs to be online to view time cards. Please try again when you have an Internet connection.":
                    return "Es necesario que el dispositivo tenga conexión a internet para ver las fichas de control. Inténtalo de nuevo cuando tengas conexión a internet.";
                case "Deleting time":
                    return "Eliminando tiempo";
                case "Break":
                    return "Descanso";
                case "Unp":
                    return "Desc.";
                // This key ends mid-sentence and has no placeholder. Any time shown after it has
                // to be joined on outside Localize, and that appended part is neither translated
                // nor masked by this service.
                case "Your meal break is not yet complete. The scheduled end time is":
                    return "Tu descanso para comer todavía no se ha completado. La hora de fin programada es";
                case "Add Meal Break":
                    return "Añadir descanso para comer";
                case "Edit Meal Break":
                    return "Editar descanso para comer";
                case "End Break":
                    return "Finalizar descanso";
                case "Missed Meal Break":
                    return "Descanso para comer omitido";
                case "Punched in early from meal break":
                    return "Llegó antes del descanso para comer";
                case "Meal break started":
                    return "Descanso para comer iniciado";
                case "Meal break ended":
                    return "Descanso para comer finalizado";
                case "Meal break warning":
                    return "Aviso sobre descanso para comer";
                case "My Time":
                    return "Mi Tiempo";
                case "Employee Time":
                    return "Fichas de tiempo de los empleados";
                case "Employee Approved":
                    return "Empleado aprobado";
                case "Supervisor Approved":
                    return "Supervisor aprobado";
                case "Loading Total":
                    return "Cargando el total";
                case "Loading Time":
                    return "Tiempo de carga";
                case "Time card has errors":
                    return "La ficha de control contiene errores";
                case "Meal Break Problems":
                    return "Problemas de descanso para comer";
                case "All Requests":
                    return "Todas las solicitudes";
                case "Available hours":
                    return "Horas disponibles";
                case "Cancel Request?":
                    return "¿Cancelar solicitud?";
                case "Cancel Request":
                    return "Cancelar solicitud";
                case "Canceled":
                    return "Cancelada";
                case "Choose end day":
                    return "Elegir día de fin";
                case "Choose start day":
                    return "Elegir día de inicio";
                case "Comments (optional)":
                    return "Comentarios (opcional)";
                case "Comments":
                    return "Comentarios";
                case "Message (optional)":
                    return "Mensaje (opcional)";
                case "Message":
                    return "Mensaje";
                case "Created on behalf of you by another user":
                    return "Creadas en tu nombre por otro usuario";
                case "Denied":
                    return "Denegadas";
                case "Deny":
                    return "Denegar";
                case "Discard":
                    return "Descartar";
                case "Expired":
                    return "Caducadas";
                case "Hours":
                    return "Horas";
                case "Include weekends":
                    return "Incluir fines de semana";
                case "Make Requests for Others":
                    return "Hacer solicitudes para otros";
                case "My Requests":
                    return "Mis solicitudes";
                case "No Requests Pending Approval":
                    return "Ninguna solicitud pendiente de aprobación";
                case "No Requests to display":
                    return "Ninguna solicitud que mostrar";
                case "No time off plans assigned":
                    return "No hay planes de vacaciones asignados";
                case "Notifications":
                    return "Notificaciones";
                case "Pending":
                    return "Pendiente";
                case "Plan does not allow balance to go negative":
                    return "El plan no permite que el saldo sea negativo";
                case "Request Time Off":
                    return "Solicitar vacaciones";
                case "Receive notifications when your time off requests are":
                    return "Recibe notificaciones cuando tus solicitudes de vacaciones sean/estén";
                case "Request":
                    return "Solicitar";
                case "Request Approved":
                    return "Solicitud aprobada";
                case "Request Comments":
                    return "Comentarios de la solicitud";
                case "Request Denied":
                    return "Solicitud denegada";
                case "Request has overlapping dates":
                    return "La solicitud tiene fechas solapadas";
                case "Request hours":
                    return "Horas solicitadas";
                case "Requested":
                    return "Solicitado";
                case "Saving changes":
                    return "Guardando los cambios";
                case "Start time":
                    return "Hora de inicio";
                case "There was a problem. Changes were not saved.":
                    return "Se ha producido un problema. Los cambios no se guardaron.";
                case "Time Off":
                    return "Vacaciones";
                case "Turn on the Bluetooth permission for this app to connect to a JobClock":
                    return "Habilita el permiso del Bluetooth para que la aplicación pueda conectarse a JobClock";
                case "Unlimited":
                    return "Sin límites";
                case "Week":
                    return "Semana";
                case "When requests are submitted for approval":
                    return "Cuando se envíen las solicitudes para su aprobación";
                case "You will receive notifications for users within your viewset":
                    return "Recibirás notificaciones de los usuarios dentro de tu conjunto de vistas";
                case "Your device has lost connection. Please try again when you have an internet connection.":
                    return "Tu dispositivo ha perdido la conexión. Inténtalo de nuevo cuando tengas conexión a internet.";
                case "Your device needs to be online to access Time Off settings. Please try again when you have an Internet connection.":
                    return "Tu dispositivo tiene que estar en línea para acceder a los ajustes de las vacaciones. Inténtalo de nuevo cuando tengas conexión a internet.";
                case "hours":
                    return "horas";
                case "Return":
                    return "Volver";
                case "Requests":
                    return "Solicitudes";
                case "Canceling a request cannot be undone.":
                    return "Cancelar una solicitud es una acción que no se puede deshacer.";
                case "Dismiss":
                    return "Omitir";
                case "Deny Request?":
                    return "¿Denegar solicitud?";
                case "Show":
                    return "Mostrar";
                case "Request Canceled":
                    return "Solicitud cancelada";
                case "Unable to submit request":
                    return "No se ha podido enviar la solicitud";
                case "A request already exists in this time range.":
                    return "Ya existe una solicitud en este intervalo de tiempo.";
                case "Invalid request dates":
                    return "Fechas de la solicitud no válidas";
                case "Dates cannot be within a closed pay period.":
                    return "Las fechas no pueden estar dentro de un periodo de pago cerrado";
                case "Fix":
                    return "Solucionar";
                case "The selected employee is inactive.":
                    return "El empleado seleccionado está inactivo";
                case "Invalid request employee":
                    return "Empleado de solicitud no válido";
                case "Invalid request hours":
                    return "Horas de solicitud no válidas";
                case "Created on your behalf by another user":
                    return "Creadas en tu nombre por otro usuario";
                case "Canceled by another user":
                    return "Cancelado por otro usuario";
                case "Active Employee Status":
                    return "Estado del empleado activo";
                case "1 employee on meal break":
                    return "1 empleado en descanso para comer";
                case "{0} employees on meal break":
                    return "{0} empleados en descanso para comer";
                case "Start meal break":
                    return "Comenzar el descanso para comer";
                case "None":
                    return "Ninguno";
                case "Shift":
                    return "Turno";
                case "Shifts":
                    return "Turnos";
                case "Multiple Locations":
                    return "Varias ubicaciones";
                case "Multiple Cost Codes":
                    return "Varios códigos de coste";
                case "Shift Notes":
                    return "Notas del turno";
                case "Shift Attachments":
                    return "Adjuntos del turno";
                case "Tasks":
                    return "Tareas";
                case "You are currently offline preventing you from viewing the attachment":
                    return "No puedes ver el adjunto porque no tienes conexión";
                case "Attachments":
                    return "Adjuntos";
                case "The MitaTo Mobile SiteHub gives you a live feed of information about everything that's happening at a worksite.":
                    return
                        "El SiteHub de MitaTo Mobile te ofrece un canal de información en directo sobre todo lo que ocurre en el lugar de trabajo.";
                case "Choose a location":
                    return "Elige una ubicación";
                case "Connect to the Internet to access SiteHub.":
                    return "Conéctate a internet para acceder al SiteHub.";
                case "Change photo":
                    return "Cambiar foto";
                case "Tap to Add Address":
                    return "Pulsa para añadir una dirección";
                case "Tap to Complete Address":
                    return "Pulsa para completar una dirección";
                case "App does not have permission to access the camera":
                    return "La aplicación no tiene permiso para acceder a la cámara";
                case "App does not have permission to access the photo collection":
                    return "La aplicación no tiene permiso para acceder a la galería de fotos";
                case "Street 1":
                    return "Calle 1";
                case "Street 2":
                    return "Calle 2";
                case "City":
                    return "Ciudad";
                case "State":
                    return "Estado";
                case "Zip":
                    return "Código postal";
                case "Set To Here":
                    return "Establecer en 'Aquí'";
                case "Position not available":
                    return "Posición no disponible";
                case "Failed to find address":
                    return "Error al encontrar la dirección";
                case "LIVE FEED":
                    return "CANAL EN DIRECTO";
                case "Show more":
                    return "Mostrar más";
                // Feed sentences take the actor as {0}. The variants that add '({1})' or 'by {2}'
                // are distinct keys with more placeholders, so choosing the key also fixes how
                // many arguments the caller must supply.
                case "{0} clocked out":
                    return "{0} fichó la salida";
                case "{0} started meal break":
                    return "{0} comenzó el descanso para comer";
                case "{0} clocked in for {1}":
                    return "{0} fichó la entrada para {1}";
                case "{0} clocked in":
                    return "{0} fichó la entrada";
                case "{0} clocked out a crew":
                    return "{0} fichó la salida de un equipo";
                case "{0} ({1}) clocked out by {2}":
                    // The Spanish starts with {2}. string.Format resolves each index separately,
                    // so the caller still passes arguments in English order. With ('A', '7', 'B')
                    // the result is 'B fichó la salida de A (7)'. The French table reorders these
                    // sentences in the same way.
                    return "{2} fichó la salida de {0} ({1})";
                case "{0} crew ({1}) clocked out by {2}":
                    return "{2} fichó la salida del equipo de {0} ({1})";
                case "{0} clocked in a crew":
                    return "{0} fichó la entrada de un equipo";
                case "{0} ({1}) clocked in by {2}":
                    return "{2} fichó la entrada de {0} ({1})";
                case "{0} crew ({1}) clocked in by {2}":
                    return "{2} fichó la entrada del equipo de {0} ({1})";
                case "{0} for {1}":
                    return "{0} para {1}";
                case "{0} reported an expense":
                    return "{0} informó sobre un gasto";
                case "a record":
                    return "un registro";
                case "{0} collected {1}":
                    return "{0} recogió {1}";
                case "Attachment":
                    return "Adjunto";
                case "GET DIRECTIONS":
                    return "OBTENER DIRECCIONES";
                case "MAP":
                    return "MAPA";
                case "HOSPITALS":
                    return "HOSPITALES";
                case "RESTAURANTS":
                    return "RESTAURANTES";
                case "Reviews":
                    return "Opiniones";
                case "Current Hourly":
                    return "Salario por hora";
                case "Labor Cost":
                    return "Coste laboral";
                case "No employees here":
                    return "No hay empleados aquí";
                // Upper-case keys are matched exactly like any other. 'ON SITE NOW', 'On' and 'on'
                // are three unrelated entries: 'On' gives 'Activado' while 'on' gives 'el'.
                // Likewise 'not available', 'Not available' and 'Not Available' each have their
                // own case.
                case "ON SITE NOW (1 EMPLOYEE)":
                    return "EN SU PUESTO AHORA (1 EMPLEADO)";
                case "ON SITE NOW ({0} EMPLOYEES)":
                    return "EN SU PUESTO AHORA ({0} EMPLEADOS)";
                case "ON SITE NOW":
                    return "EN SU PUESTO AHORA";
                case "SCHEDULED FOR TODAY":
                    return "PROGRAMADO PARA HOY";
                case "No employees scheduled":
                    return "Ningún empleado programado";
                case "Not Available":
                    return "No disponible";
                case "Change this photo for everyone":
                    return "Cambia esta foto para todos";
                case "Take Photo":
                    return "Tomar foto";
                case "Choose Existing":
                    return "Elige existir";
                case "An employee":
                    return "Un empleado";
                case "AN":
                    return "UN";
                case "NEARBY":
                    return "CERCA";
                case "{0} records":
                    return "{0} registros";
                case "Help":
                    return "Ayuda";
                case "Help Topics":
                    return "Temas de ayuda";
                case "Current Position":
                    return "Posición actual";
                case "Support":
                    return "Asistencia";
                case "Privacy Policy":
                    return "Política de privacidad";
                case "Install ID":
                    return "Instalar Id.";
                case "Version":
                    return "Versión";
                case "Revision":
                    return "Revisión";
                case "Source":
                    return "Fuente";
                case "Status":
                    return "Estado";
                case "Position":
                    return "Posición";
                case "Altitude":
                    return "Altitud";
                case "Accuracy":
                    return "Precisión";
                case "Last Updated":
                    return "Última actualización";
                case "Fix Acquired":
                    return "Solución adquirida";
                case "Acquiring Fix":
                    return "Adquiriendo solución";
                case "Permission Denied":
                    return "Permiso denegado";
                case "Location Services Disabled":
                    return "Servicios de ubicación desactivados";
                // Only the unit word is translated. Nothing in this class converts numbers or
                // units, so any figure shown with this label keeps the value the caller computed.
                case "feet":
                    return "pies";
                case "Tracking":
                    return "Siguiendo";
                case "Not Tracking":
                    return "No siguiendo";
                case "Enter the code given to you by Mitato Support":
                    return "Introduce el código facilitado por la asistencia de Mitato";
                case "A full update will be performed on the next sync.":
                    return "En la próxima sincronización se realizará una actualización completa.";
                // The lowercase 'disabled' and 'enabled' keys below are lookups separate from this
                // template. A state word localized first and passed in as {0} arrives already
                // translated and masked, while this template's own text is masked by its own
                // Localize call.
                case "Extended log mode {0}. Please, restart the app.":
                    return "Modo de registro ampliado {0}. Reinicia la aplicación.";
                case "Blazor screens {0}.":
                    return "Pantallas Blazor {0}.";
                case "disabled":
                    return "desactivado";
                case "enabled":
                    return "activado";
                case "Logs sent successfully. Your case number is {0}.":
                    return "Registros enviados correctamente. El número de tu caso es {0}.";
                case "There was a problem sending the logs.":
                    return "Se ha producido un problema al enviar los registros.";
                case "Mock locale: {0}":
                    return "Lugar ficticio: {0}";
                case "Mock locale disabled":
                    return "Lugar ficticio desactivado";
                // The key has two spaces after 'Inc.' and after 'reserved.'. A caller must
                // reproduce them exactly. With single spaces the lookup falls to the default
                // branch in Spanish and French, while English mode still shows the text.
                case "Copyright © 2000-2024 MitaTo, Inc.  All rights reserved.  MitaTo software and hardware products are protected by one or more U.S. Patent Numbers: D557,621; 7,298,673; 8,121,912; 8,126,788; patents pending.":
                    return "Derechos de autor © 2000-2024 MitaTo, Inc. Todos los derechos reservados. Los productos de software y hardware de MitaTo están protegidos por uno o más números de patente de EE. UU.: D557,621; 7,298,673; 8,121,912; 8,126,788; patentes pendientes.";
                case "No time cards to display":
                    return "No time cards to display";
                case "No Network Time":
                    return "Sin tiempo de red";
                case "Your organization expects network time to be active on your device. You are {0} and network time is not available.":
                    return "Tu organización espera que el tiempo de la red esté activo en tu dispositivo. Estás {0} y el tiempo de la red no está disponible.";
                case "Device Time and Network Time do not Match":
                    return "El tiempo del dispositivo y el tiempo de la red no coinciden";
                case "Your organization expects your device time and network time match. You are {0} and your device time does not match network time.":
                    return "Tu organización espera que el tiempo de tu dispositivo y el tiempo de la red coincidan. Estás {0} y el tiempo de tu dispositivo no coincide con el tiempo de la red.";
                case "Network Time Warning":
                    return "Aviso del tiempo de red";
                case "Please explain ({0})":
                    return "Explícalo ({0})";
                case "required":
                    return "requerido";
                case "Your organization requires network time to be active on your device in order to {0}.":
                    return "Tu organización requiere que el tiempo de la red esté activo en tu dispositivo para {0}.";
                case "Your organization requires that your device time and network time be within {0} minutes of each other in order to {1}.":
                    return "Tu organización requiere que entre el tiempo de tu dispositivo y el tiempo de la red haya una diferencia máxima de {0} minutos para {1}.";
                case "End a meal break":
                    return "Finalizar un descanso para comer";
                case "Start a meal break":
                    return "Comenzar un descanso para comer";
                case "Ending a meal break":
                    return "Terminando un descanso para comer";
                case "Starting a meal break":
                    return "Comenzando un descanso para comer";
                case "Request Submitted":
                    return "Request Submitted";
                case "Time of Day":
                    return "Hora del día";
                case "Groups":
                    return "Grupos";
                case "SHOW ALL":
                    return "MOSTRAR TODO";
                case "ACTIVE ONLY":
                    return "SOLO ACTIVO";
                case "Select All":
                    return "Seleccionar todo";
                case "General":
                    return "General";
                case "Device nickname":
                    return "Apodo del dispositivo";
                case "The device nickname is used by the office to identify the data sent from this device.":
                    return "El apodo del dispositivo lo utiliza la oficina para identificar los datos enviados desde este dispositivo.";
                case "Account":
                    return "Cuenta";
                case "Cost Codes":
                    return "Códigos de Coste";
                case "Crew confirmation":
                    return "Confirmación del equipo";
                case "Ask for out location":
                    return "Preguntar por ubicación";
                case "Require fix for clock in/out":
                    return "Requerir ajuste para fichaje de entrada/salida";
                case "Require location services":
                    return "Requerir servicios de ubicación";
                case "Send after clock in/out":
                    return "Enviar tras fichar entrada/salida";
                case "Log out after clock in/out":
                    return "Cerrar sesión tras fichar entrada/salida";
                case "Clock in/out comments":
                    return "Comentarios sobre el fichaje de entrada/salida";
                case "Crew clock comments":
                    return "Comentarios sobre el fichaje del equipo";
                case "Clock in confirmation":
                    return "Confirmación de fichaje de entrada";
                case "Each day":
                    return "Cada día";
                case "Every {0} hours":
                    return "Cada {0} horas";
                case "Manual":
                    return "Manual";
                case "Off":
                    return "Desactivado";
                case "On":
                    return "Activado";
                case "In Only":
                    return "Solo entrada";
                case "Out Only":
                    return "Solo salida";
                case "activated":
                    return "activado";
                case "Your device needs to be online to access notification settings. Please try again when you have an Internet connection.":
                    return "El dispositivo tiene que tener conexión para acceder a los ajustes sobre notificaciones. Inténtalo de nuevo cuando tengas conexión a Internet.";
                case "Schedule":
                    return "Horario";
                case "No notifications are enabled":
                    return "Notificaciones no activadas";
                case "Receive notifications about your schedule":
                    return "Recibe notificaciones sobre tu horario";
                case "Shift start reminder":
                    return "Recordatorio de inicio de turno";
                case "Missed shift clock in":
                    return "Falta de fichaje en el turno";
                case "Shift end clock out reminder":
                    return "Recordatorio para fichar la salida del turno";
                case "You will receive notifications for employees within your viewset for":
                    return "Recibirás notificaciones para los empleados de tu vista establecida para";
                case "Early clock in":
                    return "Entrada anticipada";
                case "Late for shift":
                    return "Tarde para el turno";
                case "Wrong location":
                    return "Ubicación errónea";
                case "No show for shift":
                    return "No presentado al turno";
                case "Missing/late clock out for shift":
                    return "Falta o retraso al fichar la salida del turno";
                case "Display Order":
                    return "Orden de visualización";
                case "Sort by":
                    return "Ordenar por";
                case "When off, employees that punch on this device choose a cost code each time they clock in. When on, employees that punch on this device are automatically clocked in for the cost code selected below.":
                    return
                        "Si se desactiva, los empleados que fichen en este dispositivo eligen el código de coste cada vez que fichen la entrada. Si se activa, a los empleados que fichen en este dispositivo se les fichará la entrada automáticamente para el código de coste seleccionado más abajo.";
                case "When off, employees that punch on this device choose a location each time they clock in. When on, employees that punch on this device are automatically clocked in for the location selected below.":
                    return
                        "Si se desactiva, los empleados que fichen en este dispositivo eligen una ubicación cada vez que fichan. Si se activa, a los empleados que fichen en este dispositivo se les fichará la entrada automáticamente para la ubicación seleccionada más abajo.";
                case "Default Cost Code":
                    return "Código de coste predeterminado";
                case "Choose Default Cost Code":
                    return "Elegir código de coste predeterminado";
                case "Default Location":
                    return "Ubicación predeterminada";
                case "Choose Default Location":
                    return "Elegir ubicación predeterminada";
                case "ID":
                    return "Id.";
                case "Name then ID":
                    return "Nombre después id.";
                case "ID then Name":
                    return "Id. después nombre";
                case "Last Name":
                    return "Apellido";
                case "First Name":
                    return "Nombre";
                case "First, Last":
                    return "Nombre, Apellido";
                case "Last, First":
                    return "Apellido, Nombre";
                case "Not Set":
                    return "No establecido";
                case "Select employee":
                    return "Seleccionar empleado";
                // The key is spelled 'traks', like the other trak keys, and callers must use that
                // spelling or the lookup misses.
                case "No traks for date":
                    return "No hay pistas para la fecha";
                case "Add Field Note":
                    return "Añadir nota de campo";
                case "Field Note for":
                    return "Nota de campo para";
                case "Photos":
                    return "Fotos";
                case "Add Photos":
                    return "Añadir fotos";
                case "Voice Notes":
                    return "Notas de voz";
                case "Add Voice Note":
                    return "Añadir nota de voz";
                case "Note":
                    return "Nota";
                case "Recording":
                    return "Grabación";
                case "Recordings":
                    return "Grabaciones";
                case "Stop recording":
                    return "Detener grabación";
                case "App does not have permission to access the microphone":
                    return "La aplicación no tiene permiso para acceder al micrófono";
                // The unit abbreviation differs by language: 's' here and 'sec' in French. The
                // number stays at index 0 in both, so the caller passes the same argument
                // whichever language is active.
                case "Play ({0} sec)":
                    return "Reproducir ({0} s)";
                case "You have reached the 5 attachment limit":
                    return "Has alcanzado el límite de 5 adjuntos";
                case "Field Notes":
                    return "Notas de campo";
                case "No Field Notes to display":
                    return "No hay notas de campo que mostrar";
                case "Unsent":
                    return "No enviado";
                case "Start Date and Time":
                    return "Fecha y hora de inicio";
                case "Start or Stop must have a value.":
                    return "Inicio o Parada debe tener un valor.";
                case "Stop Date and Time":
                    return "Fecha y hora de parada";
                case "Completed":
                    return "Completed";
                case "Filter":
                    return "Filter";
                case "Total hours":
                    return "Total hours";
                case "Time Record Deleted":
                    return "Registro de tiempo borrado";
                case "Auto Lunch Deleted":
                    return "Pausa para comer automática eliminada";
                case "You do not have permissions to view this page.":
                    return "No tienes permiso para ver esta página";
                case "optional":
                    return "opcional";
                case "Type":
                    return "Tipo";
                case "Select type":
                    return "Seleccionar tipo";
                case "Add Expense":
                    return "Añadir gasto";
                case "Add Crew":
                    return "Añadir Equipo";
                case "Expenses":
                    return "Gastos";
                case "No expenses to display":
                    return "No hay gastos que mostrar";
                case "Amount":
                    return "Cantidad";
                case "Expense Details":
                    return "Detalles del gasto";
                case "Expense Types":
                    return "Tipos de gastos";
                case "All traks have been sent":
                    return "Todas las pistas han sido enviadas";
                case "1 trak to send":
                    return "1 pista para enviar";
                case "{0} traks to send":
                    return "{0} pistas para enviar";
                case "We were unable to load the details":
                    return "No pudimos cargar los detalles";
                case "This date is already approved. Please pick a different date.":
                    return "This date is already approved. Please pick a different date.";
                case "Edit Crew":
                    return "Editar Equipo";
                case "Edit expense":
                    return "Editar gasto";
                case "Delete expense":
                    return "Eliminar gasto";
                case "Do you want to delete this expense?":
                    return "¿Quieres eliminar este gasto?";
                case "Your device time does not match the network time. Please update your device time before collecting":
                    return "La hora de tu dispositivo no coincide con la hora de la red. Actualiza la hora de tu dispositivo antes de recopilar datos";
                case "My Timesheet":
                    return "Mi ficha horaria";
                case "Timesheets":
                    return "Fichas horarias";
                case "Employee(s)":
                    return "Empleado(s)";
                case "Date(s)":
                    return "Fecha(s)";
                case "Select Employees":
                    return "Selecciona empleados";
                case "Please select a location.":
                    return "Selecciona una ubicación.";
                case "Please select a cost code.":
                    return "Selecciona un código de coste.";
                case "Please select at least one date.":
                    return "Selecciona al menos una fecha.";
                case "Hours cannot be zero.":
                    return "Las horas no pueden estar en cero.";
                case "Select an employee":
                    return "Selecciona a un empleado.";
                case "Employees with Approved Time":
                    return "Empleados con horario aprobado";
                case "The following employees have time that has been approved for the period. Adding time will remove these approvals":
                    return "Los siguientes empleados tienen un horario aprobado para el periodo. Al añadir tiempo se eliminarán estas aprobaciones";
                case "Remove and add":
                    return "Eliminar y añadir";
                case "Dates":
                    return "Fechas";
                case "Unable to update":
                    return "Error al actualizar";
                case "Contact Information":
                    return "Información del contacto";
                case "JobClock Information":
                    return "Información de JobClock";
                case "Address 1":
                    return "Dirección";
                case "Contact":
                    return "Contacto";
                case "Mobile":
                    return "Móvil";
                case "Home":
                    return "Casa";
                case "Email":
                    return "Correo electrónico";
                case "Location Details":
                    return "Detalles de la ubicación";
                case "See On Map":
                    return "Ver en el mapa";
                case "Driving Directions":
                    return "Indicaciones para llegar";
                case "Set Position to Here":
                    return "Establecer posición aquí";
                case "Do you want to set this location's position to your current position?":
                    return "¿Quieres establecer la posición de esta ubicación en tu posición actual?";
                case "Unable to determine current position, the location's position has not been changed":
                    return "No se puede determinar la posición actual, la posición de la ubicación no ha cambiado";
                case "Unable to determine current position, directions not available":
                    return "No se puede determinar la posición actual, las indicaciones no están disponibles";
                case "You are leaving {0}. Please make sure to clock in or out as appropriate":
                    return "Está saliendo de {0}. Por favor, asegúrese de registrar su entrada o salida según corresponda";
                case "Arriving at {0}. Please make sure to clock in or out as appropriate":
                    return "Al llegar a {0}. Por favor, asegúrese de registrar su entrada o salida según corresponda";
                // Any unmatched key lands here. The message appends the untranslated key, so the
                // failure names the exact text that needs an entry. Localize does not catch the
                // exception, so it reaches the code that asked for the string, and a missing entry
                // never falls back to English on its own.
                default:
                    throw new Exception("Localized string not found: " + s);
            }
        }

        public string LocalizeFrench(string s)
        {
            switch (s)
            {
                case "1 cost code":
                    return "1 code coût";
                case "1 employee clocked in":
                    return "1 employé ayant pointé son arrivée";
                case "1 field note to send":
                    return "1 note de travail à envoyer";
                case "1 location":
                    return "1 lieu";
                case "1 time record to send":
                    return "1 fiche de travail à envoyer";
                case "{0} cost codes":
                    return "{0} codes coût";
                case "{0} days ago":
                    return "Il y a {0} jours";
                case "{0} employees clocked in":
                    return "{0} employés ayant pointé leur arrivée";
                case "{0} field notes to send":
                    return "{0} notes de travail à envoyer";
                case "{0} hours ago":
                    return "Il y a {0} heures";
                case "{0} locations":
                    return "{0} lieux";
                case "{0} minutes ago":
                    return "Il y a {0} minutes";
                case "{0} records to send":
                    return "{0} fiches à envoyer";
                case "{0} selected":
                    // French drops the '(s)' that the Spanish uses and always writes the plural
                    // 'sélectionnés', whatever number is passed as {0}.
                    return "{0} sélectionnés";
                case "{0} time records to send":
                    return "{0} fiches de travail à envoyer";
                case "A GPS position fix is required to clock in or out. Make sure that you have a clear view of the sky and try again.":
                    return
                        "Pour pointer votre arrivée et votre départ, vous devez avoir une position GPS fixe. Vérifiez que vous voyez le ciel au-dessus de vous et réessayez.";
                case "Comment is required":
                    return "Commentaire obligatoire";
                case "Add":
                    return "Ajouter";
                case "Edit":
                    return "Modifier";
                case "All cost codes":
                    return "Tous les codes coût";
                case "All employees":
                    return "Tous les employés";
                case "All equipment":
                    return "Tous les équipements";
                case "All expense types":
                    return "Tous types de dépenses";
                case "All locations":
                    return "Tous les lieux";
                case "All materials":
                    return "Tout le matériel";
                case "An error has occurred. Contact support at {0}.":
                    return "Une erreur est survenue. Contactez l'assistance au {0}.";
                case "April":
                    return "Avril";
                case "Are you sure you want to clock in a crew with {0} employees?":
                    return
                        "Voulez-vous vraiment pointer l'arrivée d'une équipe de {0} employés\u00A0?";
                case "Are you sure you want to clock out a crew with {0} employees?":
                    return
                        "Voulez-vous vraiment pointer le départ d'une équipe de {0} employés\u00A0?";
                case "Are you sure you want to delete this record?":
                    return "Voulez-vous vraiment supprimer cette fiche\u00A0?";
                case "August":
                    return "Août";
                case "Back":
                    return "Retour";
                case "Cancel":
                    return "Annuler";
                case "Cannot clock in or out in the future":
                    return "Vous ne pouvez pas pointer à une date future";
                case "Cannot clock in or out more than 2 weeks in the past":
                    return "Vous ne pouvez pas pointer à une date antérieure à deux semaines";
                case "Checking account":
                    return "Vérification du compte";
                case "Choose cost code":
                    return "Choisir un code coût";
                case "Choose employee":
                    return "Choisir un employé";
                case "Choose employee or crew":
                    return "Choisir un employé ou une équipe";
                case "Choose equipment":
                    return "Choisir un équipement";
                case "Choose location":
                    return "Choisir un lieu";
                case "Clear":
                    return "Effacer";
                case "Clock in":
                    return "Pointer (arrivée)";
                case "Clock in for":
                    return "Pointer pour";
                case "Clock in successful!":
                    return "Pointage d'arrivée effectué\u00A0!";
                case "Clock in timed out":
                    return "Délai de pointage dépassé";
                case "Clock out":
                    return "Pointer (départ)";
                case "Clock out successful!":
                    return "Pointage de départ effectué\u00A0!";
                case "Clock out timed out":
                    return "Délai de pointage dépassé";
                case "Clocked in":
                    return "Arrivée pointé";
                case "Clocking in":
                    return "Pointage d'arrivée...";
                case "Clocking out":
                    return "Pointage de départ...";
                case "Clocking in took too long. You are not clocked in. Try again.":
                    return "Le pointage d'arrivée a pris trop longtemps. Vous n'avez pas pointé. Réessayez.";
                case "Clocking out took too long. You are not clocked out. Try again.":
                    return "Le pointage de départ a pris trop longtemps. Vous n'avez pas pointé. Réessayez.";
                case "Cloud Service email or password is incorrect. Verify settings and try again.":
                    return
                        "L'adresse e-mail ou le mot de passe du service de Cloud est incorrect. Vérifiez les paramètres et réessayez.";
                case "Comment":
                    return "Commentaire";
                case "Comment (optional)":
                    return "Commentaire (facultatif)";
                case "Company Setup Code not found. Contact your office for assistance.":
                    return
                        "Code de configuration d'entreprise introuvable. Contactez votre bureau pour obtenir de l'aide.";
                case "Company account disabled. Contact your office for assistance.":
                    return "Compte d'entreprise désactivé. Contactez votre bureau pour obtenir de l'aide.";
                case "Confirmation":
                    return "Confirmation";
                case "Continue":
                    return "Continuer";
                case "Cost code":
                    return "Code coût";
                case "Cost Code":
                    return "Code Coût";
                case "Cost code groups":
                    return "Groupes de codes coût";
                case "Cost codes":
                    return "Codes coût";
                case "Crew Name":
                    return "Nom de l'équipe";
                case "Crew clock":
                    return "Pointage équipe";
                case "Crews":
                    return "Équipes";
                case "Crews may not be over {0} employees":
                    return "Les équipes ne peuvent pas dépasser {0} employés";
                case "Crews may not be over {0} employees. Uncheck {1} employees to continue.":
                    return "Les équipes ne peuvent pas dépasser {0} employés. Retirez {1} employés pour continuer.";
                case "Currently sending data. Try again in a few moments":
                    return "Envoi de données en cours. Réessayez dans quelques instants.";
                case "Date & time":
                    return "Date et heure";
                case "December":
                    return "Décembre";
                case "Delete record":
                    return "Supprimer fiche";
                case "Delete":
                    return "Supprimer";
                case "Do you want to delete this time record?":
                    return "Voulez-vous supprimer cette fiche de travail\u00A0?";
                case "Done":
                    return "Terminé";
                case "Employee":
                    return "Employé";
                case "Employees":
                    return "Employés";
                case "End Meal Break":
                    return "Fin de la pause repas";
                case "Equipment":
                    return "Équipement";
                case "Equipment groups":
                    return "Groupes d'équipements";
                case "Expense types":
                    return "Types de dépenses";
                case "February":
                    return "Février";
                case "Find":
                    return "Trouver";
                case "Finishing...":
                    return "Finition...";
                case "Friday":
                    return "Vendredi";
                case "Go":
                    return "Allez";
                case "History":
                    return "Historique";
                case "Invalid time zone":
                    return "Fuseau horaire non valide";
                case "January":
                    return "Janvier";
                case "July":
                    return "Juillet";
                case "June":
                    return "Juin";
                case "Just a reminder you should take your meal break by {0}.":
                    return "Rappel : votre pause repas doit avoir lieu avant {0}.";
                case "Just a reminder your meal break ends at {0}.":
                    return "Rappel : votre pause repas se termine à {0}.";
                case "Kinds":
                    return "Types";
                case "Large crew":
                    return "Grosse équipe";
                case "Location groups":
                    return "Groupes de lieux";
                case "Location required":
                    return "Lieu obligatoire";
                case "Location Services required":
                    return "Service de localisation obligatoire";
                case "This app must have permission for Location Services in order to clock in or out":
                    return "L'appli doit être autorisée à accéder au service de localisation pour pointer";
                case "Location Services must be turned on in order to clock in or out":
                    return "Le service de localisation doit être activés pour pouvoir pointer";
                case "Location":
                    return "Lieu";
                case "Locations":
                    return "Lieux";
                case "Logout":
                    return "Déconnexion";
                case "Map has not been updated":
                    return "La carte n'a pas été mise à jour";
                case "March":
                    return "Mars";
                case "Materials":
                    return "Matériel";
                case "May":
                    return "Mai";
                case "Me":
                    return "Moi";
                case "Meal Break":
                    return "Pause repas";
                case "Meal break ends soon":
                    return "Fin de la pause repas imminente";
                case "Monday":
                    return "Lundi";
                case "My cost code":
                    return "Mon code coût";
                case "My location":
                    return "Mon lieu";
                case "Name":
                    return "Nom";
                case "New":
                    return "Nouveau";
                case "Next":
                    return "Suivant";
                case "No cost codes available":
                    return "Aucun code coût disponible";
                case "No cost codes available for this location. Contact your office for assistance.":
                    return
                        "Aucun code coût disponible pour ce lieu. Contactez votre bureau pour obtenir de l'aide.";
                case "No cost codes available. Contact your office for assistance.":
                    return "Aucun code coût disponible. Contactez votre bureau pour obtenir de l'aide.";
                case "No employees found":
                    return "Aucun employé trouvé";
                case "No employees available":
                    return "Aucun employé disponible";
                case "No employees available. Contact your office for assistance.":
                    return
                        "Aucun employé disponible. Contactez votre bureau pour obtenir de l'aide.";
                case "No equipment available":
                    return "Aucun équipement disponible";
                case "No equipment available. Contact your office for assistance.":
                    return
                        "Aucun équipement disponible. Contactez votre bureau pour obtenir de l'aide.";
                case "No expense types available. Contact your office for assistance.":
                    return
                        "Aucun type de dépense disponible. Contactez votre bureau pour obtenir de l'aide.";
                case "No items available. Contact your office for assistance.":
                    return
                        "Aucun élément disponible. Contactez votre bureau pour obtenir de l'aide.";
                case "No locations available":
                    return "Aucun lieu disponible";
                case "No locations available. Contact your office for assistance.":
                    return
                        "Aucun lieu disponible Contactez votre bureau pour obtenir de l'aide.";
                case "No locations or cost codes. Contact your office for assistance.":
                    return
                        "Il n'y a aucun lieu ni code coût. Contactez votre bureau pour obtenir de l'aide.";
                case "No materials available. Contact your office for assistance.":
                    return "Aucun matériel disponible. Contactez votre bureau pour obtenir de l'aide.";
                case "No results":
                    return "Aucun résultat";
                case "November":
                    return "Novembre";
                case "October":
                    return "Octobre";
                case "OK":
                    return "OK";
                case "Permission required":
                    return "Autorisation obligatoire";
                case "Photo":
                    return "Photo";
                case "Please wait":
                    return "Veuillez patienter";
                case "Recents":
                    return "Récents";
                case "Response from the Cloud Service could not be parsed. Contact support at {0}.":
                    return
                        "La réponse du service de Cloud n'a pas pu être analysée. Contactez l'assistance au {0}.";
                case "Response from the Cloud Service was not recognized. Contact support at {0}.":
                    return
                        "La réponse du service de Cloud n'a pas été reconnue. Contactez l'assistance au {0}.";
                case "Saturday":
                    return "Samedi";
                case "Save":
                    return "Enregistrer";
                case "Saving {0}":
                    return "Enregistrement {0}";
                case "Saving...":
                    return "Enregistrement...";
                case "Search":
                    return "Rechercher";
                case "Select at least 1 employee":
                    return "Sélectionner au moins 1 employé";
                case "Select who to clock in":
                    return "Sélectionner qui doit pointer son arrivée";
                case "Select who to clock out":
                    return "Sélectionner qui doit pointer son départ";
                case "Sending...":
                    return "Envoi...";
                case "September":
                    return "Septembre";
                case "Settings":
                    return "Paramètres";
                case "Skip":
                    return "Passer";
                case "Sorry, we ran into a problem. Contact support at {0}.":
                    return "Nous rencontrons des difficultés. Contactez l'assistance au {0}.";
                case "Speak":
                    return "Parler";
                case "Stop":
                    return "Arrêt";
                case "Sunday":
                    return "Dimanche";
                case "Team View":
                    return "Affichage d'équipe";
                case "Team View is not currently available":
                    return "L'affichage d'équipe n'est pas disponible";
                case "Team View requires an Internet connection":
                    return "L'affichage d'équipe nécessite une connexion Internet";
                case "The clock on this device is incorrect. Set the correct time via the Settings app and try again.":
                    return
                        "L'horloge de cet appareil est incorrecte. Réglez l'heure dans l'appli Paramètres et réessayez.";
                case "The time cannot be set into the future":
                    return "L'heure ne peut pas être définie dans le futur";
                case "The time cannot be set to more than 2 weeks ago":
                    return "L'heure ne peut pas être définie à une date antérieure à deux semaines";
                case "No cost codes available. Sync and try again.":
                    return "Aucun code coût disponible. Synchronisez et réessayez.";
                case "No crews":
                    return "Il n'y a aucune équipe";
                case "No locations available. Sync and try again.":
                    return "Aucun lieu disponible. Synchronisez et réessayez.";
                case "No locations or cost codes. Sync and try again.":
                    return "Il n'y a aucun lieu ni code coût. Synchronisez et réessayez.";
                case "No matches":
                    return "Il n'y a aucune correspondance";
                case "No recent items":
                    return "Il n'y a aucun élément récent";
                case "No time records":
                    return "Il n'y a aucune fiche de travail";
                case "There is insufficient coverage to make a connection. Try again later.":
                    return "Réseau insuffisant pour établir une connexion. Réessayez plus tard.";
                case "No one is clocked in right now":
                    return "Il n'y a personne ayant pointé son arrivée";
                case "There was a problem preparing your records to be sent. Contact support at {0}.":
                    return
                        "Un problème est survenu lors de la préparation de l'envoi des fiches. Contactez l'assistance au {0}.";
                case "This Company Setup Code is expired. Contact your office for assistance.":
                    return
                        "Ce code de configuration d'entreprise a expiré. Contactez votre bureau pour obtenir de l'aide.";
                case "This crew":
                    return "Cette équipe";
                case "This group":
                    return "Ce groupe";
                case "List is empty":
                    return "Cette liste est vide";
                case "This time record has already been synced and can no longer be deleted":
                    return "Cette fiche de travail a déjà été synchronisée et ne peut pas être supprimée";
                case "This time record has already been synced. Changes were not saved.":
                    return "Cette fiche de travail a déjà été synchronisée. Les modifications n'ont pas été enregistrées.";
                case "Thursday":
                    return "Jeudi";
                case "Time Record":
                    return "Fiche de travail";
                case "Today":
                    return "Aujourd'hui";
                case "Tuesday":
                    return "Mardi";
                case "Unable to activate. Check that all your serial numbers have been entered into TimeSummit and try again.":
                    return
                        "Activation impossible. Vérifiez que vous avez saisi tous vos numéros de série dans TimeSummit et réessayez.";
                case "Unable to connect to Internet. Verify connection and try again.":
                    return "Connexion à Internet impossible. Vérifiez la connexion et réessayez.";
                case "Unknown":
                    return "Inconnu";
                case "Upcoming meal break":
                    return "Pause repas imminente";
                case "Update data from your office could not be processed. Contact support at {0}.":
                    return
                        "La mise à jour des données de votre bureau n'a pas pu être traitée. Contactez l'assistance au {0}.";
                case "Updated {0}":
                    // A translation may add punctuation the key does not have, here a colon before
                    // {0}. The argument is still placed by index, so with '5 min' the result is
                    // 'Mis à jour : 5 min', with a non-breaking space before the colon.
                    return "Mis à jour\u00A0: {0}";
                case "Updated":
                    return "Mis à jour";
                case "Updating...":
                    return "Mise à jour...";
                case "User account disabled. Contact your office for assistance":
                    return "Compte d'utilisateur désactivé";
                case "Verify time":
                    return "Vérifier l'heure";
                case "View":
                    return "Voir";
                case "Wednesday":
                    return "Mercredi";
                case "Who/What/Where":
                    return "Qui/Quoi/Où";
                case "Yesterday":
                    return "Hier";
                case "You are not in an approved time zone. Contact your supervisor for directions on how to resolve.":
                    return
                        "Vous n'êtes pas dans un fuseau horaire approuvé. Contactez votre supérieur pour savoir comment résoudre le problème.";
                case "You do not have permission to see any other employees. Contact your office for assistance.":
                    return
                        "Vous n'êtes pas autorisé à voir d'autres employés. Contactez votre bureau pour obtenir de l'aide.";
                case "Your IP address is not permitted to access the selected Cloud Service server":
                    return "Votre adresse IP n'est pas autorisée à accéder au serveur de service de Cloud sélectionné";
                case "Your office must first setup the Cloud Service within TimeSummit before you can sync MitaTo Mobile":
                    return "Votre bureau doit configurer le service de Cloud de TimeSummit avant d'effectuer la synchronisation avec MitaTo Mobile";
                case "Your office must first upgrade TimeSummit to 3.11 before you can sync MitaTo Mobile":
                    return "Votre bureau doit passer à TimeSummit\u00A03.11 avant d'effectuer la synchronisation avec MitaTo Mobile";
                case "Your office must upgrade their TimeSummit software to work with MitaTo Mobile":
                    return "Votre bureau doit mettre son logiciel TimeSummit à niveau pour travailler avec MitaTo Mobile";
                case "Your records couldn't be validated by the Cloud Service. Contact support at {0}.":
                    return "Vos fiches n'ont pas pu être validées par le service de Cloud. Contactez l'assistance au {0}.";
                case "a minute ago":
                    return "il y a une minute";
                case "an hour ago":
                    return "il y a une heure";
                case "a day ago":
                    return "il y a un jour";
                case "at {0} for {1}":
                    return "à {0} pour {1}";
                case "day":
                    return "jour";
                case "hour":
                    return "heure";
                case "just now":
                    return "à l'instant";
                case "minute":
                    return "minute";
                case "never synced":
                    return "aucune synchronisation";
                case "no cost codes":
                    return "aucun code coût";
                case "No employees clocked in":
                    return "Aucun employé ayant pointé son arrivée";
                case "no employees working":
                    return "aucun employé au travail";
                case "no field notes to send":
                    return "aucune note de travail à envoyer";
                case "no locations":
                    return "aucun lieu";
                case "no records to send":
                    return "aucune fiche à envoyer";
                case "no time records to send":
                    return "aucune fiche de travail à envoyer";
                case "none":
                    return "aucun";
                case "Not available":
                    return "Indisponible";
                case "not available":
                    return "indisponible";
                case "on":
                    // Returns a single space instead of a word. PreciseTimeWithDate puts a space
                    // on each side of this fragment, so French output has three spaces, and no
                    // word, between the time and the date. In a masking mode that middle space
                    // becomes one mask character.
                    return " ";
                case "updated {0}":
                    return "mis à jour {0}";
                case "Update":
                    return "Mise à jour";
                case "Change":
                    return "Modifier";
                case "Clock for":
                    return "Pointer pour";
                case "Confirm":
                    return "Confirmer";
                case "Current time":
                    return "Heure actuelle";
                case "{0} – {1}":
                    return "{0} – {1}";
                case "h":
                    return "h";
                case "m":
                    return "m";
                case "-":
                    return "-";
                case "?":
                    return "?";
                case "Current as of: {0}":
                    return "Dernière mise à jour : {0}";
                case "now":
                    return "maintenant";
                case "It is before your allowed clock in time. Clock in again at {0}.":
                    return "Il est plus tôt que l'heure autorisée de pointage d'arrivée. Réessayez de pointer à {0}.";
                case "Reg":
                    return "Nrm";
                case "Total":
                    return "Total";
                case "OT1":
                    return "SUP1";
                case "OT2":
                    return "SUP2";
                case "No Location":
                    return "Pas de lieu";
                case "No Cost Code":
                    return "Pas de code coût";
                case "Time Clock":
                    return "Pointage horaire";
                case "Time Card":
                    return "Carte de pointage";
                case "In":
                    return "Arr";
                case "Out":
                    return "Dép";
                case "Loc":
                    return "Lieu";
                case "Use arrows to change the date range.":
                    return "Utilisez les flèches pour modifier la période.";
                case "Tap arrow to see punch details.":
                    return "Touchez la flèche pour voir les détails de pointage.";
                case "Select to see other employee time.":
                    return "Sélectionnez pour voir le temps des autres employés.";
                case "Tap to update time card information.":
                    return "Touchez pour modifier la carte de pointage.";
                case "Got it!":
                    return "OK";
                case "Sync":
                    return "Sync.";
                case "Sync needed":
                    return "Sync. requise";
                case "Internet not available.":
                    return "Pas de connexion.";
                case "There was a problem, try again.":
                    return "Erreur, réessayez.";
                case "Time":
                    return "Heure";
                case "CC":
                    return "CC";
                case "Accept":
                    return "Accept";
                case "1 collection to send":
                    return "1 collecte à envoyer";
                case "1 time record":
                    return "1 fiche de travail";
                case "1 time record, {0}":
                    return "1 fiche de travail, {0}";
                case "All collections sent":
                    return "Collectes envoyées";
                case "Battery is Low":
                    return "Batterie\u00A0: faible";
                case "Battery is OK":
                    return "Batterie\u00A0: OK";
                case "Battery is {0}":
                    return "Batterie\u00A0: {0}";
                case "Bluetooth Started":
                    return "Bluetooth démarré";
                case "Bluetooth Stopped":
                    return "Bluetooth interrompu";
                case "Choose a location to continue":
                    return "Pour continuer, choisir un lieu";
                case "Clock Reset":
                    return "Réinitialisation de l'heure";
                case "Connecting to JobClock":
                    return "Connexion à JobClock";
                case "Daylight Savings Backward":
                    return "Heure d'hiver";
                case "Daylight Savings Forward":
                    return "Heure d'été";
                case "Disconnecting":
                    return "Déconnexion";
                case "Identify a JobClock to continue":
                    return "Identifier un JobClock pour continuer";
                case "Keytab":
                    return "Keytab";
                case "Low":
                    return "Faible";
                case "New Time":
                    return "Nouvelle heure";
                case "No JobClocks found":
                    return "Aucun JobClock trouvé";
                case "Previous Time":
                    return "Ancienne heure";
                case "Reading JobClock":
                    return "Lecture du JobClock";
                case "The JobClock will be moved from {0} to {1}":
                    return "Le JobClock va être déplacé de {0} à {1}";
                case "There was a problem reading the JobClock":
                    return "Erreur lors de la lecture du JobClock";
                case "This JobClock ({0}) is assigned to {1}":
                    return "Ce JobClock ({0}) est assigné à\u00A0: {1}";
                case "This JobClock ({0}) is not assigned to a location":
                    return "Ce JobClock ({0}) n'est pas assigné à un lieu.";
                case "This device doesn't have Bluetooth":
                    return "L'appareil n'est pas équipé du Bluetooth.";
                case "Turn on Bluetooth to connect to a JobClock":
                    return "Activez le Bluetooth pour vous connecter à un JobClock.";
                case "Turn on the Location permission for this app to connect to a JobClock":
                    return
                        "Pour vous connecter à un JobClock, activez l'autorisation d'accès au service de localisation pour cette appli.";
                case "{0} time records, {1}":
                    return "{0} fiches de travail, {1}";
                case "record":
                    return "fiche";
                case "records":
                    return "fiches";
                case "Records":
                    return "Fiches";
                case "This JobClock ({0}) cannot be moved because it is not assigned to a location. Use the Identify feature to assign it to a location.":
                    return
                        "Ce JobClock ({0}) ne peut pas être déplacé car il n'est pas assigné à un lieu. Utilisez la fonction 'Identifier' pour l'assigner à un lieu.";
                case "{0} collections to send":
                    return "{0} collectes à envoyer";
                case "{0} time records":
                    return "{0} fiches de travail";
                case "Collected {0} time {1} from {2} ({3})":
                    return "Collecte de {0} {1} de travail de {2} ({3})";
                case "Collected {0} time {1} from {2}":
                    return "Collecte de {0} {1} de travail de {2}";
                case "Collection Details":
                    return "Détails de la collecte";
                case "Collect":
                    return "Collecter";
                case "Identify":
                    return "Identifier";
                case "Move JobClock":
                    return "Déplacer le JobClock";
                case "Recollect":
                    return "Collecter de nouveau";
                case "Assign":
                    return "Assigner";
                case "Choose Location":
                    return "Choisir un lieu";
                case "Details":
                    return "Détails";
                case "No collections":
                    return "Aucune collecte";
                case "No records":
                    return "Aucune fiche";
                case "Recollect Now":
                    return "Collecter de nouveau";
                case "Step 1: Identify the JobClock to move":
                    return "Étape 1 : identifier le JobClock à déplacer.";
                case "Step 2: Choose the new location":
                    return "Étape 2 : choisir le nouveau lieu.";
                case "Step 3: Verify when the JobClock was moved":
                    return "Étape 3 : vérifier quand le JobClock a été déplacé.";
                case "This will recollect time records. It should only be done when absolutely necessary":
                    return
                        "Les fiches de travail seront de nouveau collectées. Cette opération ne doit être effectuée qu'en cas d'absolue nécessité.";
                case "It looks like you're clocked out. Do you want to clock out anyway?":
                    return
                        "On dirait que vous avez déjà pointé votre départ. Voulez-vous quand même pointer votre départ ?";
                case "Recollect Last 2 Weeks":
                    return "Collecter les 2 dernières semaines de nouveau";
                case "Recollect Last 1 Month":
                    return "Collecter le dernier mois de nouveau";
                case "Recollect Last 2 Months":
                    return "Collecter les 2 derniers mois de nouveau";
                case "Battery":
                    return "Batterie";
                case "Date":
                    return "Date";
                case "Collected {0} time {1} between {2} and {3} from {4}":
                    return "Collecte de {0} {1} de travail entre {2} et {3} de {4}";
                case "Collected {0} time {1} between {2} and {3} from {4} ({5})":
                    return "Collecte de {0} {1} de travail entre {2} et {3} de {4} ({5})";
                case "Collected":
                    return "Collecté";
                case "Approve":
                    return "Approuver";
                case "Unapprove":
                    return "Désapprouver";
                case "Approved":
                    return "Approuvées";
                case "Unapproved":
                    return "Approbation annulée";
                case "Time Card Problems":
                    return "Problèmes de cartes de pointage";
                case "Missing Cost Code":
                    return "Code coût manquant";
                case "Missing Location":
                    return "Lieu manquant";
                case "Missing In Punch":
                    return "Pointage d'arrivée manquant";
                case "Missing Out Punch":
                    return "Pointage de départ manquant";
                case "Overlapping Time":
                    return "Horaires conflictuels";
                case "Problem with Punch":
                    return "Problème de pointage";
                case "Your device needs to be online to approve. Please try again when you have an Internet connection.":
                    return
                        "Votre appareil doit être connecté pour effectuer des approbations. Réessayez quand vous serez connecté à internet.";
                case "Try Again":
                    return "Réessayer";
                case "Time Cards":
                    return "Cartes de pointage";
                case "Approvals":
                    return "Approbations";
                case "Unable to approve":
                    return "Approbation impossible";
                case "Unable to unapprove":
                    return "Annulation d'approbation impossible";
                case "Sign here":
                    return "Signer ici";
                case "Signature is required.":
                    return "Signature obligatoire";
                case "Submit":
                    return "Envoyer";
                case "The JobClock has been assigned to {0} as of {1}":
                    return "Le JobClock a été assigné à\u00A0: {0} à compter du {1}.";
                case "Schedules":
                    return "Planning";
                case "1 shift":
                    return "1 période de travail";
                case "{0} shifts":
                    return "{0} périodes de travail";
                case "No schedule to display":
                    return "Aucun planning à afficher";
                case "Schedule not available while offline":
                    return "Planning indisponible hors ligne";
                case "INSIDE GEOFENCE":
                    return "ZONE DE GEOFENCING";
                case "ALL LOCATIONS":
                    return "TOUS LES LIEUX";
                case "Warning!":
                    return "Attention\u00A0!";
                case "Warning":
                    return "Attention";
                case "Outside Geofence":
                    return "En-dehors de la zone de geofencing";
                case "Your organization requires you to be within a geofence to clock in.":
                    return "Votre organisation exige que vous soyez dans une zone de geofencing pour pointer.";
                case "Your organization requires you to be within a geofence to clock out.":
                    return "Votre organisation exige que vous soyez dans une zone de geofencing pour pointer.";
                case "The '{0}' field is required":
                    return "Le champ '{0}' est obligatoire.";
                case "A number is required in the '{0}' field":
                    return "Saisissez un nombre dans le champ '{0}'.";
                case "At least one checkbox must be selected":
                    return "Sélectionnez au moins une case à cocher.";
                case "Choose one item from the '{0}' field":
                    return "Choisissez un élément dans le champ '{0}'.";
                case "Choose one or more items from the '{0}' field":
                    return "Choisissez un ou plusieurs éléments dans le champ '{0}'.";
                case "You are clocking in outside any known Geofence.":
                    return "Vous pointez en-dehors d'une zone de geofencing connue.";
                case "You are clocking out outside any known Geofence.":
                    return "Vous pointez en-dehors d'une zone de geofencing connue.";
                case "Please explain":
                    return "Fournissez une explication.";
                case "Geofence Warning":
                    return "Avertissement de geofencing";
                case "Directions":
                    return "Directions";
                case "No address information provided":
                    return "Aucune information d'adresse fournie.";
                case "Partial addresses may give inaccurate map results":
                    return "Des adresses partielles peuvent donner des résultats cartographiques inexacts.";
                case "Add Time":
                    return "Ajouter une période";
                case "Closed":
                    return "Fermé";
                case "Select Location":
                    return "Sélectionner un lieu";
                case "Select Cost Code":
                    return "Sélectionner un code coût";
                case "Select Equipment":
                    return "Sélectionner un équipement";
                case "Select Date":
                    return "Sélectionner une date";
                case "Select Time":
                    return "Sélectionner une période";
                case "Adding Time":
                    return "Ajout de temps";
                case "Updating time card":
                    return "Mise à jour de la carte de pointage";
                case "Changed":
                    return "Modifié";
                case "Time span cannot be greater than {0} hours":
                    return "La période ne peut pas dépasser {0}\u00A0heures";
                case "Time span is greater than {0} hours":
                    return "La période dure plus de {0}\u00A0heures";
                case "Delete Time?":
                    return "Supprimer la période\u00A0?";
                case "Are you sure you want to delete this? Deleting time cannot be undone.":
                    return
                        "Voulez-vous vraiment supprimer cet élément\u00A0? La suppression de période est définitive.";
                case "Saving time":
                    return "Enregistrement de la période";
                case "Start Date":
                    return "Date de début";
                case "Stop Date":
                    return "Date de fin";
                case "Start Time":
                    return "Heure de début";
                case "Stop Time":
                    return "Heure de fin";
                case "Edit Time":
                    return "Modifier l'heure";
                case "You've entered an invalid time":
                    return "La période saisie n'est pas valide";
                case "Your time card is taking longer than expected to update, please check back later":
                    return "La mise à jour de la carte de pointage prend plus longtemps que prévu, revenez plus tard.";
                case "Your device needs to be online to add time, please try again when you have an Internet connection.":
                    return
                        "Pour ajouter une période, votre appareil doit être connecté à Internet. Réessayez quand vous aurez accès à une connexion.";
                case "Your device needs to be online to add/edit or delete time, please try again when you have an Internet connection.":
                    return "Pour ajouter, modifier ou supprimer une période, votre appareil doit être connecté à Internet. Réessayez quand vous aurez accès à une connexion.";
                case "Your device needs to be online to view time cards. Please try again when you have an Internet connection.":
                    return "Pour consulter les cartes de pointage, votre appareil doit être connecté à Internet. Réessayez quand vous aurez accès à une connexion.";
                case "Deleting time":
                    return "Heure de suppression";
                case "Break":
                    return "Pause";
                case "Unp":
                    return "Pause";
                case "Your meal break is not yet complete. The scheduled end time is":
                    return "Votre pause repas n'est pas encore terminée. L'heure de fin est définie sur";
                case "Add Meal Break":
                    return "Ajouter une pause repas";
                case "Edit Meal Break":
                    return "Modifier la pause repas";
                case "End Break":
                    return "Fin de la pause";
                case "Missed Meal Break":
                    return "Pause repas manquée";
                case "Punched in early from meal break":
                    return "Fin de la pause repas plus tôt que prévu";
                case "Meal break started":
                    return "La pause repas a commencé";
                case "Meal break ended":
                    return "La pause repas est terminée";
                case "Meal break warning":
                    return "Alerte pause repas";
                case "My Time":
                    return "Mon temps";
                case "Employee Time":
                    return "Temps des employés";
                case "Employee Approved":
                    return "Employé approuvé";
                case "Supervisor Approved":
                    return "Responsable approuvé";
                case "Loading Total":
                    return "Chargement total";
                case "Loading Time":
                    return "Heure de chargement";
                case "Time card has errors":
                    return "La carte de pointage comporte des erreurs";
                case "Meal Break Problems":
                    return "Problèmes de pause repas";
                case "All Requests":
                    return "Toutes les demandes";
                case "Available hours":
                    return "Heures disponibles";
                case "Cancel Request?":
                    return "Annuler la demande ?";
                case "Cancel Request":
                    return "Annuler la demande";
                case "Canceled":
                    return "Annulées";
                case "Choose end day":
                    return "Choisir le dernier jour";
                case "Choose start day":
                    return "Choisir le premier jour";
                case "Comments (optional)":
                    return "Commentaires (facultatif)";
                case "Comments":
                    return "Commentaires";
                case "Message (optional)":
                    return "Message (facultatif)";
                case "Message":
                    return "Message";
                case "Created on behalf of you by another user":
                    return "Créées en votre nom par un autre utilisateur";
                case "Denied":
                    return "Refusées";
                case "Deny":
                    return "Refuser";
                case "Discard":
                    return "Supprimer";
                case "Expired":
                    return "Arrivées à expiration";
                case "Hours":
                    return "Heures";
                case "Include weekends":
                    return "Inclure les week-ends";
                case "Make Requests for Others":
                    return "Faire des demandes pour d'autres utilisateurs";
                case "My Requests":
                    return "Mes demandes";
                case "No Requests Pending Approval":
                    return "Aucune demande en attente d'approbation";
                case "No Requests to display":
                    return "Aucune demande à afficher";
                case "No time off plans assigned":
                    return "Aucune formule de congés attribuée";
                case "Notifications":
                    return "Notifications";
                case "Pending":
                    return "En attente";
                case "Plan does not allow balance to go negative":
                    return "La formule n'autorise pas un solde négatif";
                case "Request Time Off":
                    return "Demander des congés";
                case "Receive notifications when your time off requests are":
                    return "Recevoir des notifications lorsque les demandes de congés sont";
                case "Request":
                    return "Demander";
                case "Request Approved":
                    return "Demande approuvée";
                case "Request Comments":
                    return "Commentaires sur la demande";
                case "Request Denied":
                    return "Demande refusée";
                case "Request has overlapping dates":
                    return "La demande contient des dates conflictuelles";
                case "Request hours":
                    return "Heures demandées";
                case "Requested":
                    return "Demandé";
                case "Saving changes":
                    return "Enregistrement des modifications";
                case "Start time":
                    return "Heure de début";
                case "There was a problem. Changes were not saved.":
                    return "Un problème est survenu. Les modifications n'ont pas été enregistrées.";
                case "Time Off":
                    return "Congés";
                case "Turn on the Bluetooth permission for this app to connect to a JobClock":
                    return "Autorisez cette application à accéder au Bluetooth pour établir la connexion à un JobClock.";
                case "Unlimited":
                    return "Illimité";
                case "Week":
                    return "Semaine";
                case "When requests are submitted for approval":
                    return "Quand les demandes sont envoyées pour être approuvées";
                case "You will receive notifications for users within your viewset":
                    return "Vous recevrez des notifications pour les utilisateurs au sein de votre groupe";
                case "Your device has lost connection. Please try again when you have an internet connection.":
                    return "L'appareil a perdu la connexion. Réessayez quand vous aurez accès à une connexion.";
                case "Your device needs to be online to access Time Off settings. Please try again when you have an Internet connection.":
                    return "L'appareil doit être en ligne pour accéder aux paramètres de congés. Réessayez quand vous aurez accès à une connexion.";
                case "hours":
                    return "heures";
                case "Return":
                    return "Précédent";
                case "Requests":
                    return "Demandes";
                case "Canceling a request cannot be undone.":
                    return "L'annulation d'une demande est irréversible.";
                case "Dismiss":
                    return "Retour";
                case "Deny Request?":
                    return "Refuser la demande\u00A0?";
                case "Show":
                    return "Afficher";
                case "Request Canceled":
                    return "Demande annulée";
                case "Unable to submit request":
                    return "Impossible d'envoyer la demande";
                case "A request already exists in this time range.":
                    return "Une demande existe déjà sur cette période.";
                case "Invalid request dates":
                    return "Dates de la demande non valides";
                case "Dates cannot be within a closed pay period.":
                    return "Les dates ne peuvent pas faire partie d'une période de paie clôturée.";
                case "Fix":
                    return "Corriger";
                case "The selected employee is inactive.":
                    return "L'employé sélectionné est inactif";
                case "Invalid request employee":
                    return "Employé de demande non valide";
                case "Invalid request hours":
                    return "Heures de demande non valides";
                case "Created on your behalf by another user":
                    return "Créées en votre nom par un autre utilisateur";
                case "Canceled by another user":
                    return "Annulé par un autre utilisateur";
                case "Active Employee Status":
                    return "Statut de l'employé actif";
                case "1 employee on meal break":
                    return "1 employé en pause repas";
                case "{0} employees on meal break":
                    return "{0} employés en pause repas";
                case "Start meal break":
                    return "commencer la pause repas";
                case "None":
                    return "Aucun";
                case "Shift":
                    return "Période de travail";
                case "Shifts":
                    return "Périodes de travail";
                case "Multiple Locations":
                    return "Plusieurs sites";
                case "Multiple Cost Codes":
                    return "Plusieurs codes coût";
                case "Shift Notes":
                    return "Notes de la période de travail";
                case "Shift Attachments":
                    return "Pièces jointes de la période de travail";
                case "Tasks":
                    return "Tâches";
                case "You are currently offline preventing you from viewing the attachment":
                    return "Vous ne pouvez pas visualiser la pièce jointe car vous êtes actuellement hors ligne.";
                case "Attachments":
                    return "Pièces jointes";
                case "The MitaTo Mobile SiteHub gives you a live feed of information about everything that's happening at a worksite.":
                    return "La plateforme mobile SiteHub MitaTo vous informe de tout ce qui se passe sur un chantier en direct.";
                case "Choose a location":
                    return "Choisissez un lieu";
                case "Connect to the Internet to access SiteHub.":
                    return "Connectez-vous à Internet pour accéder à SiteHub.";
                case "Change photo":
                    return "Changer de photo";
                case "Tap to Add Address":
                    return "Touchez pour ajouter une adresse";
                case "Tap to Complete Address":
                    return "Touchez pour compléter l'adresse";
                case "App does not have permission to access the camera":
                    return "L'appli n'est pas autorisée à accéder à l'appareil photo";
                case "App does not have permission to access the photo collection":
                    return "L'appli n'est pas autorisée à accéder à la galerie";
                case "Street 1":
                    return "Rue\u00A01";
                case "Street 2":
                    return "Rue\u00A02";
                case "City":
                    return "Ville";
                case "State":
                    return "État";
                case "Zip":
                    return "Code postal";
                case "Set To Here":
                    return "Définir ici";
                case "Position not available":
                    return "Position indisponible";
                case "Failed to find address":
                    return "Accès introuvable";
                case "LIVE FEED":
                    return "EN DIRECT";
                case "Show more":
                    return "Afficher plus";
                case "{0} clocked out":
                    return "'{0} a dépointé";
                case "{0} started meal break":
                    return "Début pause repas pour {0}";
                case "{0} clocked in for {1}":
                    return "{0} a pointé pour {1}";
                case "{0} clocked in":
                    return "{0} a pointé";
                case "{0} clocked out a crew":
                    return "{0} a dépointé une équipe";
                case "{0} ({1}) clocked out by {2}":
                    return "{2} a dépointé {0} ({1})";
                case "{0} crew ({1}) clocked out by {2}":
                    return "{2} a dépointé l'équipe de {0} ({1})";
                case "{0} clocked in a crew":
                    return "{0} a pointé une équipe";
                case "{0} ({1}) clocked in by {2}":
                    return "{2} a pointé {0} ({1})";
                case "{0} crew ({1}) clocked in by {2}":
                    return "{2} a pointé l'équipe de {0} ({1})";
                case "{0} for {1}":
                    return "{0} pour {1}";
                case "{0} reported an expense":
                    return "{0} a déclaré une dépense";
                case "a record":
                    return "une archive";
                case "{0} collected {1}":
                    return "{0} a récupéré {1}";
                case "Attachment":
                    return "Pièce jointe";
                case "GET DIRECTIONS":
                    return "OBTENIR L'ITINÉRAIRE";
                case "MAP":
                    return "CARTE";
                case "HOSPITALS":
                    return "HÔPITAUX";
                case "RESTAURANTS":
                    return "RESTAURANTS";
                case "Reviews":
                    return "Avis";
                case "Current Hourly":
                    return "Rémunération horaire actuelle";
                case "Labor Cost":
                    return "Coût de la main-d'œuvre";
                case "No employees here":
                    return "Pas d'employé ici";
                case "ON SITE NOW (1 EMPLOYEE)":
                    return "SUR PLACE EN CE MOMENT (1\u00A0EMPLOYÉ)";
                case "ON SITE NOW ({0} EMPLOYEES)":
                    return "SUR PLACE EN CE MOMENT ({0}\u00A0EMPLOYÉS)";
                case "ON SITE NOW":
                    return "SUR PLACE EN CE MOMENT";
                case "SCHEDULED FOR TODAY":
                    return "PLANIFIÉ AUJOURD'HUI";
                case "No employees scheduled":
                    return "Aucun employé planifié";
                case "Not Available":
                    return "Indisponible";
                case "Change this photo for everyone":
                    return "Change cette photo pour tout le monde";
                case "Take Photo":
                    return "Prendre une photo";
                case "Choose Existing":
                    return "Choisir existante";
                case "An employee":
                    return "Un employé";
                case "AN":
                    return "UN";
                case "NEARBY":
                    return "À PROXIMITÉ";
                case "{0} records":
                    return "{0} fiches";
                case "Help":
                    return "Aide";
                case "Help Topics":
                    return "Sujets d'aide";
                case "Current Position":
                    return "Position actuelle";
                case "Support":
                    return "Assistance";
                case "Privacy Policy":
                    return "Politique de confidentialité";
                case "Install ID":
                    return "ID d'installation";
                case "Version":
                    return "Version";
                case "Revision":
                    return "Révision";
                case "Source":
                    return "Source";
                case "Status":
                    return "État";
                case "Position":
                    return "Position";
                case "Altitude":
                    return "Altitude";
                case "Accuracy":
                    return "Précision";
                case "Last Updated":
                    return "Dernière mise à jour";
                case "Fix Acquired":
                    return "Position acquise";
                case "Acquiring Fix":
                    return "Position en cours d'aquisition";
                case "Permission Denied":
                    return "Autorisation refusée";
                case "Location Services Disabled":
                    return "Services de localisation désactivés";
                case "feet":
                    return "pieds";
                case "Tracking":
                    return "Suivi activé";
                case "Not Tracking":
                    return "Suivi désactivé";
                case "Enter the code given to you by Mitato Support":
                    return "Saisissez le code qui vous a été communiqué par l'assistance d'Mitato";
                case "A full update will be performed on the next sync.":
                    return "Une mise à jour complète sera effectuée lors de la prochaine synchronisation.";
                case "Extended log mode {0}. Please, restart the app.":
                    return "Mode journal étendu {0}. Redémarrez l'application";
                case "Blazor screens {0}.":
                    return "Écrans Blazor {0}.";
                case "disabled":
                    return "désactivé";
                case "enabled":
                    return "activé";
                case "Logs sent successfully. Your case number is {0}.":
                    return "Les journaux ont bien été envoyés. Votre numéro de dossier est {0}.";
                case "There was a problem sending the logs.":
                    return "Un problème est survenu lors de l'envoi des journaux.";
                case "Mock locale: {0}":
                    return "Localité fictive : {0}";
                case "Mock locale disabled":
                    return "Localité fictive désactivée";
                case "Copyright © 2000-2024 MitaTo, Inc.  All rights reserved.  MitaTo software and hardware products are protected by one or more U.S. Patent Numbers: D557,621; 7,298,673; 8,121,912; 8,126,788; patents pending.":
                    return "Copyright © 2000-2024 MitaTo, Inc. Tous droits réservés. Les produits logiciels et matériels d'MitaTo sont protégés par un ou plusieurs brevets américains : D557,621 ; 7,298,673 ; 8,121,912 ; 8,126,788 ; brevets en cours.";
                case "No time cards to display":
                    return "No time cards to display";
                case "No Network Time":
                    return "Pas d'heure réseau";
                case "Your organization expects network time to be active on your device. You are {0} and network time is not available.":
                    return "Votre entreprise exige que le temps réseau soit actif sur votre appareil. Vous {0} et l'heure du réseau n'est pas disponible.";
                case "Device Time and Network Time do not Match":
                    return "L'heure de l'appareil et l'heure du réseau ne correspondent pas.";
                case "Your organization expects your device time and network time match. You are {0} and your device time does not match network time.":
                    return "Votre entreprise exige que l'heure de l'appareil et l'heure du réseau correspondent. Vous {0} et l'heure de votre appareil ne correspond pas à celle du réseau.";
                case "Network Time Warning":
                    return "Avertissement de l'heure du réseau";
                case "Please explain ({0})":
                    return "Fournissez une explication ({0})";
                case "required":
                    return "demandé";
                case "Your organization requires network time to be active on your device in order to {0}.":
                    return "Votre entreprise exige que l'heure du réseau soit active sur votre appareil afin de {0}.";
                case "Your organization requires that your device time and network time be within {0} minutes of each other in order to {1}.":
                    return "Votre entreprise exige que l'heure de votre appareil et l'heure du réseau ne diffèrent pas de plus de {0} minutes afin de {1}.";
                case "End a meal break":
                    return "Terminer une pause repas";
                case "Start a meal break":
                    return "Commencer une pause repas";
                case "Ending a meal break":
                    return "Terminez une pause repas";
                case "Starting a meal break":
                    return "Commencez une pause repas";
                case "Request Submitted":
                    return "Request Submitted";
                case "Time of Day":
                    return "Heure";
                case "Groups":
                    return "Groupes";
                case "SHOW ALL":
                    return "AFFICHER TOUT";
                case "ACTIVE ONLY":
                    return "ACTIF UNIQUEMENT";
                case "Select All":
                    return "Tout sélectionner";
                case "General":
                    return "Général";
                case "Device nickname":
                    return "Nom de l'appareil";
                case "The device nickname is used by the office to identify the data sent from this device.":
                    return "Votre bureau identifie les données envoyées par cet appareil grâce à son nom.";
                case "Account":
                    return "Compte";
                case "Cost Codes":
                    return "Codes Coût";
                case "Crew confirmation":
                    return "Confirmation de l'équipe";
                case "Ask for out location":
                    return "Demander la localisation";
                case "Require fix for clock in/out":
                    return "Demander une correction de pointage";
                case "Require location services":
                    return "Demander des services de localisation";
                case "Send after clock in/out":
                    return "Envoyer après le pointage";
                case "Log out after clock in/out":
                    return "Se déconnecter après le pointage";
                case "Clock in/out comments":
                    return "Commentaires de pointage";
                case "Crew clock comments":
                    return "Commentaires de pointage équipe";
                case "Clock in confirmation":
                    return "Confirmation de pointage";
                case "Each day":
                    return "Tous les jours";
                case "Every {0} hours":
                    return "Toutes les {0} heures";
                case "Manual":
                    return "Manuellement";
                case "Off":
                    return "Désactivé";
                case "On":
                    return "Activé";
                case "In Only":
                    return "Arrivée uniquement";
                case "Out Only":
                    return "Départ uniquement";
                case "activated":
                    return "Activé";
                case "Your device needs to be online to access notification settings. Please try again when you have an Internet connection.":
                    return "Votre appareil doit être connecté pour accéder aux paramètres de notification. Réessayez quand vous serez connecté à internet.";
                case "Schedule":
                    return "Planning";
                case "No notifications are enabled":
                    return "Aucune notification activée";
                case "Receive notifications about your schedule":
                    return "Recevoir des notifications sur votre planning";
                case "Shift start reminder":
                    return "Rappel de prise de poste";
                case "Missed shift clock in":
                    return "Pointage période de travail manquée";
                case "Shift end clock out reminder":
                    return "Rappel de pointage à la fin de la période de travail";
                case "You will receive notifications for employees within your viewset for":
                    return "Vous recevrez des notifications pour les utilisateurs au sein de votre groupe pour";
                case "Early clock in":
                    return "Pointage en avance";
                case "Late for shift":
                    return "En retard pour le travail";
                case "Wrong location":
                    return "Mauvaise localisation";
                case "No show for shift":
                    return "Absence au travail";
                case "Missing/late clock out for shift":
                    return "Pointage manquant/en retard à la fin de la période de travail";
                case "Display Order":
                    return "Ordre d'affichage";
                case "Sort by":
                    return "Trier par";
                case "When off, employees that punch on this device choose a cost code each time they clock in. When on, employees that punch on this device are automatically clocked in for the cost code selected below.":
                    return "Lorsque cette option est désactivée, les employés choisissent un code coût à chaque fois qu'ils pointent sur cet appareil. Lorsque cette option est activée, les employés qui pointent sur cet appareil pointent automatiquement pour le code coût sélectionné ci-dessous.";
                case "When off, employees that punch on this device choose a location each time they clock in. When on, employees that punch on this device are automatically clocked in for the location selected below.":
                    return "Lorsque cette option est désactivée, les employés qui pointent sur cet appareil choisissent une localisation à chaque fois qu'ils pointent. Lorsque cette option est activée, les employés qui pointent sur cet appareil pointent automatiquement pour la localisation sélectionnée ci-dessous.";
                case "Default Cost Code":
                    return "Code côut par défaut";
                case "Choose Default Cost Code":
                    return "Choisir le code coût par défaut";
                case "Default Location":
                    return "Localisation par défaut";
                case "Choose Default Location":
                    return "Choisir la localisation par défaut";
                case "ID":
                    return "ID";
                case "Name then ID":
                    return "Nom suivi de l'ID";
                case "ID then Name":
                    return "ID suivi du nom";
                case "Last Name":
                    return "Nom";
                case "First Name":
                    return "Prénom";
                case "First, Last":
                    return "Prénom, nom";
                case "Last, First":
                    return "Nom, prénom";
                case "Not Set":
                    return "Non défini";
                case "Select employee":
                    return "Sélectionner un employé";
                case "No traks for date":
                    return "Aucune piste pour la date";
                case "Add Field Note":
                    return "Ajouter une note de champ";
                case "Field Note for":
                    return "Note de champ pour";
                case "Photos":
                    return "Photos";
                case "Add Photos":
                    return "Ajouter des photos";
                case "Voice Notes":
                    return "Notes vocales";
                case "Add Voice Note":
                    return "Ajouter une note vocale";
                case "Note":
                    return "Note";
                case "Recording":
                    return "Enregistrement";
                case "Recordings":
                    return "Enregistrements";
                case "Stop recording":
                    return "Arrêter l'enregistrement";
                case "App does not have permission to access the microphone":
                    return "L'application n'a pas l'autorisation d'accéder au microphone";
                case "Play ({0} sec)":
                    return "Jouer ({0} sec)";
                case "You have reached the 5 attachment limit":
                    return "Vous avez atteint la limite de 5 pièces jointes";
                case "Field Notes":
                    return "Notes de champ";
                case "No Field Notes to display":
                    return "Aucune note de champ à afficher";
                case "Unsent":
                    return "Non envoyé";
                case "Start Date and Time":
                    return "Date et heure de début";
                case "Start or Stop must have a value.":
                    return "Début ou Fin doit avoir une valeur.";
                case "Stop Date and Time":
                    return "Date et heure de fin";
                case "Completed":
                    return "Terminé";
                case "Filter":
                    return "Filtrer";
                case "Total hours":
                    return "Nombre total d'heures";
                case "Time Record Deleted":
                    return "Fiche de travail supprimée";
                case "Auto Lunch Deleted":
                    return "Déjeuner automatique supprimé";
                case "You do not have permissions to view this page.":
                    return "Vous n'avez pas les autorisations nécessaires pour consulter cette page";
                case "optional":
                    return "facultatif";
                case "Type":
                    return "Type";
                case "Select type":
                    return "Sélectionnez le type";
                case "Add Expense":
                    return "Ajouter une Dépense";
                case "Add Crew":
                    return "Ajouter un équipe";
                case "Expenses":
                    return "Dépenses";
                case "No expenses to display":
                    return "Aucune dépense à afficher";
                case "Amount":
                    return "Montant";
                case "Expense Details":
                    return "Détail de la dépense";
                case "Expense Types":
                    return "Types de dépenses";
                case "All traks have been sent":
                    return "Toutes les pistes ont été envoyées";
                case "1 trak to send":
                    return "1 piste à envoyer";
                case "{0} traks to send":
                    return "{0} pistes à envoyer";
                case "We were unable to load the details":
                    return "Nous n'avons pas pu charger les détails";
                case "This date is already approved. Please pick a different date.":
                    return "This date is already approved. Please pick a different date.";
                case "Edit Crew":
                    return "Modifier l'équipe";
                case "Edit expense":
                    return "Modifier la dépense";
                case "Delete expense":
                    return "Supprimer la dépense";
                case "Do you want to delete this expense?":
                    return "Voulez-vous supprimer cette dépense?";
                case "Your device time does not match the network time. Please update your device time before collecting":
                    return "L'heure de votre appareil ne correspond pas à l'heure du réseau. Veuillez mettre à jour l'heure de votre appareil avant de collecter les données";
                case "My Timesheet":
                    return "Ma feuille de temps";
                case "Timesheets":
                    return "Feuilles de temps";
                case "Employee(s)":
                    return "Employé(s)";
                case "Date(s)":
                    return "Date(s)";
                case "Select Employees":
                    return "Sélectionnez des employés";
                case "Please select a location.":
                    return "Sélectionnez un lieu.";
                case "Please select a cost code.":
                    return "Sélectionnez un code coût.";
                case "Please select at least one date.":
                    return "Sélectionnez au moins une date.";
                case "Hours cannot be zero.":
                    return "Les heures ne peuvent pas être égales à zéro.";
                case "Select an employee":
                    return "Sélectionnez un employé";
                case "Employees with Approved Time":
                    return "Employés avec un temps de travail approuvé";
                case "The following employees have time that has been approved for the period. Adding time will remove these approvals":
                    return "Le temps de travail des employés suivants a été approuvé pour la période en question. L'ajout de temps supprimera ces approbations.";
                case "Remove and add":
                    return "Retirer et ajouter";
                case "Dates":
                    return "Dates";
                case "Unable to update":
                    return "Mise à jour impossible";
                case "Contact Information":
                    return "Coordonnées";
                case "JobClock Information":
                    return "Informations sur JobClock";
                case "Address 1":
                    return "Adresse";
                case "Contact":
                    return "Contact";
                case "Mobile":
                    return "Mobile";
                case "Home":
                    return "Maison";
                case "Email":
                    return "Email";
                case "Location Details":
                    return "Détails de l'emplacement";
                case "See On Map":
                    return "Voir sur la carte";
                case "Driving Directions":
                    return "Itinéraire";
                case "Set Position to Here":
                    return "Définir la position ici";
                case "Do you want to set this location's position to your current position?":
                    return "Voulez-vous définir la position de cet emplacement sur votre position actuelle\u00A0?";
                case "Unable to determine current position, the location's position has not been changed":
                    return "Impossible de déterminer la position actuelle, la position de l'emplacement n'a pas été modifiée";
                case "Unable to determine current position, directions not available":
                    return "Impossible de déterminer la position actuelle, itinéraire non disponible";
                case "You are leaving {0}. Please make sure to clock in or out as appropriate":
                    return "Vous quittez {0}. Veuillez pointer votre arrivée ou votre départ selon le cas";
                case "Arriving at {0}. Please make sure to clock in or out as appropriate":
                    return "Arrivée à {0}. Veuillez pointer à l'arrivée ou au départ, selon le cas";
                default:
                    // The same failure path as the Spanish table, with the English key in the
                    // message. A key present in Spanish but absent here fails only for French
                    // users, so each table's default branch is where a gap in that language shows
                    // up.
                    throw new Exception("Localized string not found: " + s);
            }
        }

        /// <summary>
        /// Stores both services and takes the starting masking mode from preferences. A null
        /// appPrefsService throws at the DotMode read below. A null dateTimeService is stored and
        /// fails only when a date method first reads Now.
        /// </summary>
        public LocalizationService(IAppPrefsService appPrefsService, IDateTimeService dateTimeService)
        {   
            _appPrefsService = appPrefsService;
            _dateTimeService = dateTimeService;

            // A snapshot of the preference at construction. Localize reads this field, not the
            // preference, so a DotMode changed in preferences later takes effect only after
            // SetDotMode is called or a new instance is built.
            _dotMode = appPrefsService.DotMode;
        }

        /// <summary>
        /// Casts the integer straight to DotMode with no range check. A number whose mode is
        /// neither None nor in _dotModeMap is still stored, and this call succeeds. The next
        /// Localize call then throws ServiceException from DotModeToChar.
        /// </summary>
        public void SetDotMode(int dm)
        {
            _dotMode = (DotMode)dm;
        }        
        
        /// <summary>
        /// The typed form of the setter. The new mode applies from the next Localize call on.
        /// Strings returned earlier keep whatever masking they had, because nothing here renders
        /// them again.
        /// </summary>
        public void SetDotMode(DotMode dm)
        {
            _dotMode = dm;
        }

        /// <summary>
        /// Translates s into the employee's language, masks it if a masking mode is set, then fills
        /// in args. The lookup key is the English text itself, so s must match a case label
        /// exactly. Case, spacing and punctuation all count.
        /// </summary>
        public string Localize(string s, params object[] args)
        {
            // Read on every call rather than cached, so a language switch applies to the very next
            // lookup. Only 0, 1 and 2 are recognised; any other value reaches the default branch
            // below.
            int lang = _appPrefsService.EmployeeLanguage;
            string result = string.Empty;
            switch (lang)
            {
                // English mode echoes the key and reads no table. Any text works here, including
                // keys missing from both tables. The echoed key still goes through masking and
                // string.Format below, so its braces must still form valid placeholders.
                case 0:
                    result = s;
                    break;
                // An unknown key throws inside LocalizeSpanish, before masking or formatting. The
                // steps below therefore only ever see a successful translation.
                case 1:
                    result = LocalizeSpanish(s);
                    break;
                case 2:
                    result = LocalizeFrench(s);
                    break;
                // Any other language number throws before masking or formatting. The message
                // includes the number read from preferences, for example 'Invalid language: 3'.
                default:
                    throw new Exception($"Invalid language: {lang}");
            }

            // Masking runs on the translated template before string.Format, so fixed text is
            // hidden while inserted arguments stay readable. In Dot mode 'Hace {0} días' becomes
            // '.....{0}.....', and an argument of 3 then gives '.....3.....'.
            if (_dotMode != DotMode.None)
            {
                // Passes the enum, not the character, so the mode-to-character lookup runs on
                // every masked call. A mode without a map entry throws ServiceException here,
                // after translation has already succeeded.
                result = ReplaceNonInsertions(result, _dotMode);
            }

            // Runs even when args is empty. A placeholder with no argument, or a stray brace in a
            // translation, therefore throws FormatException. No format provider is passed, so
            // non-string arguments are formatted with the current culture. A template with no
            // placeholders comes back unchanged.
            return string.Format(result, args);
        }

        /// <summary>
        /// Picks a phrase for the time between dateTime and the service's Now. The span is cut to
        /// whole seconds, then tested against ranges that include their lower bound and exclude
        /// their upper one. The bounds 0, 60, 120, 3600, 7200 and 86400 each start a new phrase,
        /// and from 172800 on the numbered days form takes over.
        /// </summary>
        public string DurationSinceTime(DateTime dateTime)
        {
            // DateTime subtraction ignores Kind, so dateTime must be on the same basis as the
            // service's Now. A UTC value compared with a local Now shifts the result by the zone
            // offset.
            TimeSpan duration = _dateTimeService.Now - dateTime;
            // The cast truncates toward zero. 59.9 s becomes 59 and still reads 'just now'; -0.5 s
            // becomes 0, which also reads 'just now'.
            int totalSeconds = (int)duration.TotalSeconds;

            if (totalSeconds >= 0 && totalSeconds < 60)
            {
                return Localize("just now");
            }
            // 60 through 119 seconds read 'a minute ago'. The numbered form starts at 120, so '1
            // minutes ago' is never produced.
            if (totalSeconds >= 60 && totalSeconds < 120)
            {
                return Localize("a minute ago");
            }
            // Integer division truncates: 150 s gives 150 / 60 = 2, so '2 minutes ago', and 3599 s
            // gives 59. The number is turned into a string first, so it enters the template as
            // finished text.
            if (totalSeconds >= 120 && totalSeconds < 3600)
            {
                return Localize("{0} minutes ago", (totalSeconds / 60).ToString());
            }
            // 3600 to 7199 seconds read 'an hour ago', so '1 hours ago' never appears. 7199 s,
            // almost two hours, still gets this phrase.
            if (totalSeconds >= 3600 && totalSeconds < 7200)
            {
                return Localize("an hour ago");
            }
            // 9000 s gives 9000 / 3600 = 2, so '2 hours ago'. The range ends at 86399 s, which
            // gives 23.
            if (totalSeconds >= 7200 && totalSeconds < 86400)
            {
                return Localize("{0} hours ago", (totalSeconds / 3600).ToString());
            }
            // Everything from exactly one day up to 172799 s reads 'a day ago', so 47 hours still
            // counts as one day.
            if (totalSeconds >= 86400 && totalSeconds < 172800)
            {
                return Localize("a day ago");
            }
            // Catches everything left, including negative spans where dateTime is after Now, since
            // every range above starts at 0 or more. 200000 s gives 200000 / 86400 = 2, so '2 days
            // ago'. -30 s gives 0, so '0 days ago', and -90000 s gives -1, so '-1 days ago'.
            return Localize("{0} days ago", (totalSeconds / 86400).ToString());
        }

        /// <summary>
        /// Builds '&lt;short time&gt; Today', '&lt;short time&gt; Yesterday' or '&lt;short time&gt;
        /// &lt;on&gt; &lt;medium date&gt;'. The time part uses GetCultureForUser. The date in the
        /// last form comes from FriendlyDate and so from CurrentCulture, which means the two halves
        /// can follow different cultures.
        /// </summary>
        public string PreciseTimeWithDate(DateTime dateTime)
        {
            var ci = GetCultureForUser();
            // 't' is the standard short-time pattern of the chosen culture. Whether the hour shows
            // in 12- or 24-hour form, and whether an AM/PM marker follows, depends on that
            // culture, not on this code.
            var preciseTime = dateTime.ToString("t", ci);

            DateTime now = _dateTimeService.Now;
            // Comparing year, month and day is the same as comparing the Date parts. Time of day
            // is ignored, so 00:01 and 23:59 on the current date both count as today. A date after
            // today matches neither this test nor the yesterday test.
            if (now.Year == dateTime.Year && now.Month == dateTime.Month && now.Day == dateTime.Day)
            {
                // The localized word follows the time, as '<time> Hoy' in Spanish. The 'on'
                // fragment is used only in the final return.
                return preciseTime + " " + Localize("Today");
            }

            // Now is read a second time here. AddDays(-1) handles month and year rollover, so the
            // first day of a month gives the last day of the previous month as yesterday, and the
            // first of January gives the last day of the previous year.
            DateTime yesterday = _dateTimeService.Now.AddDays(-1);
            if (yesterday.Year == dateTime.Year && yesterday.Month == dateTime.Month && yesterday.Day == dateTime.Day)
            {
                return preciseTime + " " + Localize("Yesterday");
            }

            // Reached only for dates other than today and yesterday. FriendlyDate repeats both
            // tests against a fresh Now before falling back to the medium date.
            return preciseTime + " " + Localize("on") + " " + FriendlyDate(dateTime);
        }

        /// <summary>
        /// Returns 'Today', 'Yesterday' or a medium date without the weekday. Only the calendar
        /// date matters, so dates after today, tomorrow included, go straight to the date format.
        /// </summary>
        public string FriendlyDate(DateTime date)
        {
            DateTime now = _dateTimeService.Now;
            if (now.Year == date.Year && now.Month == date.Month && now.Day == date.Day)
            {
                return Localize("Today");
            }

            DateTime yesterday = _dateTimeService.Now.AddDays(-1);
            if (yesterday.Year == date.Year && yesterday.Month == date.Month && yesterday.Day == date.Day)
            {
                return Localize("Yesterday");
            }

            // The format comes from CultureInfo.CurrentCulture, not GetCultureForUser. Month
            // abbreviations therefore follow the device culture even when the surrounding words
            // are Spanish or French.
            return ToMediumDateFormat(date);
        }

        /// <summary>
        /// Derives a shorter date by editing the culture's long date pattern instead of using a
        /// fixed format. For en-US the pattern 'dddd, MMMM d, yyyy' becomes 'dddd, MMM d, yyyy',
        /// which renders the weekday, a comma, the abbreviated month, the day and the year. The
        /// weekday test below then cuts the text up to its first space.
        /// </summary>
        private string ToMediumDateFormat(DateTime date)
        {
            // Jan 1 2013
            string format = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
            // Only the exact run 'MMMM' is shortened. A pattern that already uses 'MMM', or a
            // numeric month, is left alone and the date keeps that form.
            format = format.Replace("MMMM", "MMM");
            var s = date.ToString(format, CultureInfo.CurrentCulture);

            // Monday, Jan 1 2009
            if (format.StartsWith("dddd") || format.StartsWith("DDDD"))
            {
                // Drops everything up to and including the first space of the output, which
                // removes the weekday and its comma for en-US. If the text has no space, IndexOf
                // returns -1, index becomes 0 and the whole string is kept. A weekday name that
                // itself contained a space would lose only its first word.
                int index = s.IndexOf(" ") + 1;
                s = s.Substring(index, s.Length - index);
            }

            return s;
        }

        /// <summary>
        /// A static table shared by every instance, mapping each masking mode to its replacement
        /// character. It holds three entries and none for DotMode.None. UW maps to the full-width
        /// letter U+FF37, which is still a single UTF-16 character, so masked text keeps the
        /// template's character count.
        /// </summary>
        static private Dictionary<DotMode, char> _dotModeMap = new Dictionary<DotMode, char>
        {
            { DotMode.Dot, '.' },
            { DotMode.Star, '*' },
            { DotMode.UW, 'Ｗ' },
        };

        /// <summary>
        /// TryGetValue turns a missing mode into a ServiceException naming that mode, instead of
        /// the KeyNotFoundException an indexer would raise. DotMode.None, and any cast value
        /// outside the map, ends up at this throw.
        /// </summary>
        public static char DotModeToChar(DotMode dm) {
            if (_dotModeMap.TryGetValue(dm, out char symbol))
            {
                return symbol;
            }
            throw new ServiceException($"Character for {dm} not found");
        }

        /// <summary>
        /// Produces a copy of s of the same length, in which every character outside {n}
        /// placeholders becomes c, spaces and punctuation included. The pattern allows whitespace
        /// inside the braces, so '{ 0 }' is kept too. A placeholder with a format part, such as
        /// '{0:N2}', does not match and is masked like plain text, which leaves string.Format
        /// nothing to fill there.
        /// </summary>
        public static string ReplaceNonInsertions(string s, char c)
        {
            // Keep insertions such as {0} and replace every other character with c
            var result = Regex
                .Matches(s, @"{\s*\d+\s*}")
                .Cast<Match>()
                .Aggregate("", (st, m) => st + new string(c, m.Index - st.Length) + m.Value);

            // The rest of s after the last insertion is replaced with c as well
            result += new string(c, s.Length - result.Length);
            
            // Trace with c '*'. 'Hace {0} días' has one match at index 5. The fold pads five stars
            // and appends '{0}', giving 8 characters, and the tail adds 13 - 8 = 5 more, returning
            // '*****{0}*****'. An empty s has no matches and returns empty. Each pad fills exactly
            // up to the next match index, and matches arrive in order without overlap, so the
            // output length always equals s.Length.
            return result;
        }

        /// <summary>
        /// DotMode.None means no masking and returns s unchanged. Any other mode must have an entry
        /// in _dotModeMap, or DotModeToChar throws.
        /// </summary>
        public static string ReplaceNonInsertions(string s, DotMode dm)
        {
            if (dm == DotMode.None)
            {
                return s;
            }
            // Once a real mode is selected, a null s fails in Regex.Matches with
            // ArgumentNullException, while the None branch above returns null untouched.
            return ReplaceNonInsertions(s, DotModeToChar(dm));
        }

        /// <summary>
        /// Chooses the culture for the time part of PreciseTimeWithDate. It starts from the device
        /// UI culture and replaces it only when that culture is English: language 1 gives es-MX and
        /// language 2 gives fr-FR. A non-English UI culture is returned whatever the employee
        /// language, and each override creates a new CultureInfo.
        /// </summary>
        public CultureInfo GetCultureForUser()
        {
            CultureInfo ci = CultureInfo.CurrentUICulture;
            // TwoLetterISOLanguageName is 'en' for every English variant, so en-GB and en-US UI
            // cultures are both open to the override.
            if (ci.TwoLetterISOLanguageName == "en")
            {
                // Language 0, or any number other than 1 and 2, keeps the English UI culture.
                // Unlike Localize, this method does not throw for an unknown language number.
                if (_appPrefsService.EmployeeLanguage == 1)
                {
                    // Replaces the English UI culture only for this method's result. Spanish times
                    // then follow that culture's short-time pattern, even when the device region
                    // is set elsewhere.
                    ci = new CultureInfo("es-MX");
                }
                if (_appPrefsService.EmployeeLanguage == 2)
                {
                    ci = new CultureInfo("fr-FR");
                }
            }
            return ci;
        }

    }
}
