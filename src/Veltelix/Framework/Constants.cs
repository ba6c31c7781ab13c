namespace Veltelix.Framework
{
	/// <summary>
	/// Копия серверных констант.
	/// Используется для отслеживания событий сервера из клиента.
	/// </summary>
	public sealed class Constants
	{
		/// <summary>
		/// Внутренняя ошибка.
		/// </summary>
		public const int ErrorInternal = 1;

		/// <summary>
		/// Версия меньше.
		/// </summary>
		public const int ErrorVersion = 2;

		/// <summary>
		/// Неверный токен.
		/// </summary>
		public const int ErrorToken = 3;

		/// <summary>
		/// Неверные параметры.
		/// </summary>
		public const int ErrorParameters = 4;

		/// <summary>
		/// Неверный ид сервера.
		/// </summary>
		public const int ErrorServerId = 5;

		/// <summary>
		/// Несоответствие версии справочника клиента и сервера.
		/// </summary>
		public const int ErrorDictionaryVersion = 6;

		/// <summary>
		/// Non implemented CHANGE type.
		/// </summary>
		public const int ErrorChangeTypeNotImplemented = 7;

		/// <summary>
		/// Недостаточное количество.
		/// </summary>
		public const int WarningNotApplicable = 1001;

		/// <summary>
		/// Достигнут максимум закладок.
		/// </summary>
		public const int WarningBookmarksMaximum = 1002;

		/// <summary>
		/// Клад было найдено ранее.
		/// </summary>
		public const int WarningBookmarkAlreadyAdded = 1003;

		/// <summary>
		/// Казарма занята.
		/// </summary>
		public const int WarningBarrackIsBusy = 1004;

		/// <summary>
		/// Недостаточно укомплектованности казарм.
		/// </summary>
		public const int WarningBarrackNotEnough = 1005;

		/// <summary>
		/// Очередь строительства пуста.
		/// </summary>
		public const int WarningConstructQueueEmpty = 1006;

		/// <summary>
		/// Контакт уже существует.
		/// </summary>
		public const int WarningContactExists = 1007;

		/// <summary>
		/// Контакт не найден.
		/// </summary>
		public const int WarningContactNotFound = 1008;

		/// <summary>
		/// Очередь исследования земель пуста.
		/// </summary>
		public const int WarningExploreQueueEmpty = 1009;

		/// <summary>
		/// Очередь маршей пуста.
		/// </summary>
		public const int WarningMarchQueueEmpty = 1010;

		/// <summary>
		/// Очередь обучения пуста.
		/// </summary>
		public const int WarningTrainQueueEmpty = 1011;

		/// <summary>
		/// Недостаточно ресурсов.
		/// </summary>
		public const int WarningResourceNotEnough = 1012;

		/// <summary>
		/// Тренировочный лагерь занят.
		/// </summary>
		public const int WarningTrainingCampIsBusy = 1013;

		/// <summary>
		/// Подкрепляющая армия уже заполнена.
		/// </summary>
		public const int WarningReinforceArmyIsFull = 1014;

		/// <summary>
		/// На пользователе доп. защита, нападение невозможно.
		/// </summary>
		public const int WarningUserHasBoostNonAggresion = 1015;

		/// <summary>
		/// Сервер временно недоступен.
		/// </summary>
		public const int WarningServerNotAvailable = 1016;

		/// <summary>
		/// Персонаж не может покинуть подкрепление.
		/// </summary>
		public const int WarningMarchReinforce = 1017;

		/// <summary>
		/// Недостаточно ресурса "Мана".
		/// </summary>
		public const int WarningManaNotEnough = 1018;

		/// <summary>
		/// На "склада" недостаточно свободных жителей.
		/// </summary>
		public const int WarningPopulationIdle = 1019;

		/// <summary>
		/// Превышено допустимое количество исследованных земель.
		/// </summary>
		public const int WarningMaxLocationsCount = 1020;

		/// <summary>
		/// Пустой локации невозможно назначить бонус или предмет.
		/// </summary>
		public const int WarningLocationWithoutUser = 1021;

		/// <summary>
		/// Не удалось отметить земли как забранные.
		/// </summary>
		public const int WarningLocationNotWaste = 1022;

		/// <summary>
		/// Ошибка при обработке или перемещении уведомления.
		/// </summary>
		public const int WarningNotification = 1023;

		/// <summary>
		/// Не удалось вернуть войска из подкрепления.
		/// </summary>
		public const int WarningReinforce = 1024;

		/// <summary>
		/// Войска в обороне сконцентрированы на защиту города.
		/// </summary>
		public const int WarningDefender = 1025;

		/// <summary>
		/// Нельзя снять доспехи с ланцелота.
		/// </summary>
		public const int WarningCouldNotReplace = 1026;

		/// <summary>
		/// Ежедневный бонус был запрошен слишком рано.
		/// </summary>
		public const int WarningDailyBonusWrongTime = 1027;

		/// <summary>
		/// Попытка создания марша с неизвестными войсками.
		/// </summary>
		public const int WarningMarches = 1028;

		/// <summary>
		/// Пользователь не найден.
		/// </summary>
		public const int WarningUserNotFound = 1029;

		/// <summary>
		/// Снижение производства элемента из-за отсутствия свободного населения.
		/// </summary>
		public const int WarningResourceGainDown = 1030;

		/// <summary>
		/// Подкрепление не будет отправлено, полностью уничтожена армия.
		/// </summary>
		public const int WarningMarchReinforceFail = 1031;

		/// <summary>
		/// Атака не будет произведена, полностью уничтожена армия.
		/// </summary>
		public const int WarningMarchAttackFail = 1032;

		/// <summary>
		/// Атака не будет произведена, полностью уничтожена армия. Технические знания сняты.
		/// </summary>
		public const int WarningMarchAttackFailReinforce = 1033;

		/// <summary>
		/// Пользователь не может отправить войска, временной щит активен.
		/// </summary>
		public const int WarningNotificationNonagressionBoost = 1034;

		/// <summary>
		/// Пользователь не может отправить войска, временной щит активен.
		/// </summary>
		public const int WarningMarchesNonagressionBoost = 1035;

		/// <summary>
		/// Невозможно отменить марш, слишком поздно.
		/// </summary>
		public const int WarningMarchCancelTime = 1036;

		/// <summary>
		/// Неверное направление марша для действия.
		/// </summary>
		public const int WarningMarchDirection = 1037;

		/// <summary>
		/// Недостаточно юнитов в армии.
		/// </summary>
		public const int WarningUnitNotEnough = 1038;

		/// <summary>
		/// Нельзя напасть на землю, нужно напасть на город.
		/// </summary>
		public const int WarningLocationNotCity = 1039;

		/// <summary>
		/// Защитники не найдены.
		/// </summary>
		public const int WarningDefenderNotFound = 1040;

		/// <summary>
		/// Войска в подкреплении не найдены.
		/// </summary>
		public const int WarningReinforceNotFound = 1041;

		/// <summary>
		/// Ошибка блокировки очереди маршей.
		/// </summary>
		public const int WarningMarchQueueKey = 1042;

		/// <summary>
		/// Комбинация рун не существует.
		/// </summary>
		public const int WarningRunesCombineNotExists = 1043;

		/// <summary>
		/// Снимаемые вещи вещи у генерала не найдены.
		/// </summary>
		public const int WarningGeneralUndressNotFound = 1044;

		/// <summary>
		/// Комбинация рун не найдена.
		/// </summary>
		public const int WarningRunesCombineNotFound = 1045;

		/// <summary>
		/// Земля не найдена.
		/// </summary>
		public const int WarningLandNotFound = 1046;

		/// <summary>
		/// Клан с таким тайтлом уже существует.
		/// </summary>
		public const int WarningAllianceNameTagExists = 1047;

		/// <summary>
		/// Клан уже не существует.
		/// </summary>
		public const int WarningAllianceNotExists = 1048;

		/// <summary>
		/// Клан закрыт для вступления в него.
		/// </summary>
		public const int WarningAllianceClosed = 1049;

		/// <summary>
		/// Заявка уже была обработана.
		/// </summary>
		public const int WarningRequestProcessed = 1050;

		/// <summary>
		/// Клан заполнен.
		/// </summary>
		public const int WarningAllianceFull = 1051;

		/// <summary>
		/// Сообщение не найдено.
		/// </summary>
		public const int WarningMessageNotExists = 1052;

		/// <summary>
		/// Участник клана не найден.
		/// </summary>
		public const int WarningAllianceMemberNotExists = 1053;

		/// <summary>
		/// Пользователь помечен как участник клана.
		/// </summary>
		public const int WarningUserInAlliance = 1054;

		/// <summary>
		/// Ошибка присоединения к клану.
		/// </summary>
		public const int WarningAddMemberFail = 1055;

		/// <summary>
		/// Атакуемый соклановец.
		/// </summary>
		public const int WarningAttackAllianceMember = 1056;

		/// <summary>
		/// Пользователь помечен как участник другого клана.
		/// </summary>
		public const int WarningUserInOtherAlliance = 1057;

		/// <summary>
		/// Пользователь не принадлежит клану.
		/// </summary>
		public const int WarningUserNotInAlliance = 1058;

		/// <summary>
		/// Подкрепление не принято, это были ваши войска.
		/// </summary>
		public const int WarningReinforceNotAccepted = 1059;

		/// <summary>
		/// Не хватает управленческих прав для данного действия.
		/// </summary>
		public const int WarningAllianceRole = 1060;

		/// <summary>
		/// Пользователь найден в блэк-листе клана.
		/// </summary>
		public const int WarningBlackList = 1061;

		/// <summary>
		/// Локация уже пустая.
		/// </summary>
		public const int WarningLocationEmpty = 1062;

		/// <summary>
		/// Нельзя отправить в атаку на свою локацию.
		/// </summary>
		public const int WarningAttackOwnLocation = 1063;

		/// <summary>
		/// Данный отряд желательно убрать из очереди, производство уже завершено.
		/// </summary>
		public const int WarningTrainFinished = 1064;

		/// <summary>
		/// Войска в очереди задержаны действием генерала.
		/// </summary>
		public const int WarningGeneralInMarch = 1065;

		/// <summary>
		/// Новый контакт невозможно добавить, контакт-лист заполнен.
		/// </summary>
		public const int WarningMaxContacts = 1066;

		/// <summary>
		/// Новое имя игрока невозможно добавить, черный список заполнен.
		/// </summary>
		public const int WarningMaxBlackListUsers = 1067;

		/// <summary>
		/// Нельзя отправить марш на свой город.
		/// </summary>
		public const int WarningOwnCity = 1068;

		/// <summary>
		/// Пользователь не является лидером клана.
		/// </summary>
		public const int WarningAllianceOwner = 1069;

		/// <summary>
		/// Войска в подкреплении не найдены.
		/// </summary>
		public const int WarningReinforceInMarch = 1070;

		/// <summary>
		/// Пользователь запрашиваемого клана не является его лидером.
		/// </summary>
		public const int WarningAllianceNotOwner = 1071;

		/// <summary>
		/// Данный тип достоинства уже запрошен.
		/// </summary>
		public const int WarningDignityBusy = 1072;

		/// <summary>
		/// Пользователь и его друг находятся в одном клане.
		/// </summary>
		public const int WarningUserSameAlliance = 1073;

		/// <summary>
		/// Должен состоять вами в общем клане.
		/// </summary>
		public const int WarningUserNotSameAlliance = 1074;

		/// <summary>
		/// Пользователь с таким типом достоинства уже существует в клане.
		/// </summary>
		public const int WarningDignityExists = 1075;

		/// <summary>
		/// Пользователь не может занять данную должность.
		/// </summary>
		public const int WarningDignityNotApply = 1076;

		/// <summary>
		/// Превышен лимит должностей клана.
		/// </summary>
		public const int WarningDignitiesMax = 1077;

		/// <summary>
		/// Запрос на предоставление ресурсов лидером выполнен.
		/// </summary>
		public const int WarningItemRequestCompleted = 1078;

		/// <summary>
		/// Отсутствует достаточное количество средств в казне клана.
		/// </summary>
		public const int WarningAllianceMoneyNotEnough = 1079;

		/// <summary>
		/// Нельзя выполнить данное действие на земле клана, так как земля не была захвачена.
		/// </summary>
		public const int WarningAllianceLocationNotCaptured = 1080;

		/// <summary>
		/// Нельзя повысить уровень кланового города.
		/// </summary>
		public const int WarningLocationLevelMaximum = 1081;

		/// <summary>
		/// Достигнут лимит владения клановыми городами.
		/// </summary>
		public const int WarningAllianceCacheFull = 1082;

		/// <summary>
		/// Невозможно занять данную локацию, так как уже атакуете кланового соперника.
		/// </summary>
		public const int WarningAllianceLocationEmpty = 1083;

		/// <summary>
		/// С другим кланом действует договор. Действие не разрешено.
		/// </summary>
		public const int WarningAllianceLocationHasPact = 1084;

		/// <summary>
		/// Запрашиваемый файл не найден.
		/// </summary>
		public const int WarningProposalNotFound = 1085;

		/// <summary>
		///  Запрашиваемый клановый город не найден.
		/// </summary>
		public const int WarningHelperNotFound = 1085;

		/// <summary>
		/// Клановый город находится на обороне у соклановца.
		/// </summary>
		public const int WarningDetritNotRestored = 1086;

		/// <summary>
		/// Отсутствует достаточное количество средств.
		/// </summary>
		public const int WarningEventMoneyNotEnough = 1087;

		/// <summary>
		/// Запрашиваемое кол-во секунд для бесплатного ускорения достигнуто.
		/// </summary>
		public const int WarningFreeSpeedupSeconds = 1088;

		/// <summary>
		/// Поездка завершена.
		/// </summary>
		public const int WarningEventFinished = 1089;

		/// <summary>
		/// Максимально возможная длинна логина пользователя.
		/// </summary>
		public const int UserLoginLength = 20;

		/// <summary>
		/// Версия аутентификации.
		/// </summary>
		public const int AuthenticationVersion = 1;

		/// <summary>
		/// Доступное количество бесплатных секунд ускорения.
		/// </summary>
		public const int FreeSpeedupSeconds = 300;

		/// <summary>
		/// These are static fields, not consts, so their values can be reassigned at run time.
		/// </summary>
		public static int ResearchQueueMax = 1;
		public static int AttackEnemyStudyQuestMarchTime = 10;
		/// <summary>
		/// Value in seconds: 86400 = 24 * 60 * 60.
		/// </summary>
		public static int MaximumMarchTime = 86400; //24 часа
		/// <summary>
		/// Item ids that are compared against the server's item dictionary.
		/// </summary>
		public static int MarchReturnItemId = 92;
		public static int ChangeFractionItemId = 227;

		/// <summary>
		/// ИД абстрактного элемента.
		/// </summary>
		public const int FakelItemId = 1;

		/// <summary>
		/// Declared as const, unlike the static item ids above, so it is fixed at compile time.
		/// </summary>
		public const int AllianceCityActItemId = 228;
	}
}
