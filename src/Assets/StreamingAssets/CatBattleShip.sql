-- 出撃！ネコ戦艦 のデータベース。ビルドで StreamingAssets/CatBattleShip.db になる(v1.5、DBVersion 3 の内容)。

-- プレイヤー情報(所持コイン)
create table player_info (point integer);
insert into player_info values (0);

-- ステージ情報 stageType 0:演習, 1:敵艦隊  bossNo -1:ボス無し
create table stage_info (stageNo integer primary key, stageNm text, stageType integer, needShiki integer, bossNo integer, clearFlg integer);
with recursive n(stageNo) as (select 1 union all select stageNo + 1 from n where stageNo < 80)
insert into stage_info
	select stageNo,
		case when stageNo = 1 then '演習' else '第' || (stageNo - 1) || '海域' end,
		case when stageNo = 1 then 0 else 1 end,
		1,
		case when stageNo = 1 then -1 else 7 + (stageNo - 2) % 16 end,
		0
	from n;

-- ステージ敵情報 登場順、ボス(bossFlg 1)は最後
-- ステージ1(チュートリアル)と2は動かないネギョコを正面(startY 50 → Y座標 0)に置く
create table stage_detail (stageNo integer, showNo integer, enemyNo integer, showSecond real, startY real, bossFlg integer);
with recursive n(stageNo) as (select 1 union all select stageNo + 1 from n where stageNo < 80),
	s(showNo) as (select 1 union all select showNo + 1 from s where showNo < 6)
insert into stage_detail
	select stageNo, showNo,
		case when stageNo <= 2 then 1 else 1 + (stageNo / 8 + showNo) % 6 end,
		(showNo - 1) * 3,
		case when stageNo <= 2 then 50 else (case showNo % 5 when 1 then 0 when 2 then 105 when 3 then -95 when 4 then 170 else -170 end) end,
		0
	from n, s
	where showNo <= 3 + (stageNo - 1) / 20
	order by stageNo, showNo;
insert into stage_detail
	select stageNo, 4 + (stageNo - 1) / 20, bossNo, 0, 50, 1 from stage_info where bossNo <> -1 order by stageNo;
-- v1.5 の新しい敵(stage_detail_1_5_upd.txt と同じ)
update stage_detail set enemyNo = stageNo - 18 where stageNo between 41 and 46 and showNo = 1;

-- 敵情報 列の順番は Splash の v1.5 の insert が値を並べる順
create table enemy_info (enemyNo integer primary key, enemyNm text, imgNm text, caption text, tweet text, point integer, attack integer, hp integer,
	speed integer, shotSpeed integer, shotKankaku integer, shotNum integer, datenFlg integer, smashFlg integer, hadouWaitTime integer, dictionarySort integer);
insert into enemy_info values
	(1, 'ネギョコ', 'zako1', 'cap1', 'tweet1', 10, 5, 30, 0, 2, 3, 1, 0, 0, null, 1),
	(2, 'ネカチコ', 'zako2', 'cap2', 'tweet2', 15, 8, 60, 1, 1, 2, 1, 0, 0, null, 2),
	(3, 'ネトビコ', 'zako3', 'cap3', 'tweet3', 20, 10, 50, 3, 3, 4, 1, 0, 0, null, 3),
	(4, '黒ネギョコ', 'zako4', 'cap4', 'tweet4', 25, 15, 120, 2, 3, 6, 2, 0, 0, null, 4),
	(5, '黒ネカチコ', 'zako5', 'cap5', 'tweet5', 30, 20, 200, 2, 2, 4, 2, 0, 0, null, 5),
	(6, '黒ネトビコ', 'zako6', 'cap6', 'tweet6', 35, 25, 150, 4, 4, 8, 2, 0, 0, null, 6),
	(7, 'ウリニャル', 'boss1', 'cap7', 'tweet7', 200, 2, 200, 2, 4, 70, 1, 0, 0, null, 13),
	(8, 'ゼルニャル', 'boss2', 'cap8', 'tweet8', 250, 4, 300, 2, 4, 70, 1, 0, 0, null, 14),
	(9, 'イスラニャル', 'boss3', 'cap9', 'tweet9', 300, 6, 400, 3, 4, 40, 2, 0, 0, null, 15),
	(10, 'コカビニャル', 'boss4', 'cap10', 'tweet10', 350, 8, 500, 3, 4, 50, 2, 0, 0, null, 16),
	(11, '堕天ウリニャル', 'boss5', 'cap11', 'tweet11', 400, 40, 1600, 3, 4, 8, 3, 1, 0, 10, 17),
	(12, '堕天ゼルニャル', 'boss6', 'cap12', 'tweet12', 450, 45, 1800, 3, 3, 8, 3, 1, 0, 10, 18),
	(13, '堕天イスラニャル', 'boss7', 'cap13', 'tweet13', 500, 50, 2000, 3, 3, 14, 3, 1, 0, 10, 19),
	(14, '堕天コカビニャル', 'boss8', 'cap14', 'tweet14', 550, 55, 2200, 3, 3, 16, 3, 1, 0, 10, 20),
	(15, 'ガブリニャル', 'boss9', 'cap15', 'tweet15', 600, 60, 2500, 4, 4, 50, 4, 0, 0, null, 21),
	(16, 'ネプチュニャル', 'boss10', 'cap16', 'tweet16', 650, 65, 2800, 4, 4, 70, 4, 0, 0, null, 22),
	(17, 'ドラグニャル', 'boss11', 'cap17', 'tweet17', 700, 70, 3100, 4, 5, 80, 4, 0, 0, null, 23),
	(18, 'クラケニャル', 'boss12', 'cap18', 'tweet18', 750, 75, 3400, 4, 5, 80, 4, 0, 0, null, 24),
	(19, '堕天ガブリニャル', 'boss13', 'cap19', 'tweet19', 800, 80, 3700, 5, 4, 50, 4, 1, 0, 8, 25),
	(20, '堕天ネプチュニャル', 'boss14', 'cap20', 'tweet20', 850, 85, 4000, 5, 4, 70, 4, 1, 0, 8, 26),
	(21, '堕天ドラグニャル', 'boss15', 'cap21', 'tweet21', 900, 90, 4300, 5, 4, 50, 4, 1, 0, 8, 27),
	(22, '堕天クラケニャル', 'boss16', 'cap22', 'tweet22', 950, 95, 4600, 5, 4, 70, 4, 1, 0, 8, 28),
	(23, 'neteko', 'zako7', 'cap23', 'tweet23', 80, 50, 150, 3, 4, 3, 3, 0, 0, null, 7),
	(24, 'nekyuko', 'zako8', 'cap24', 'tweet24', 90, 40, 300, 2, 3, 100, 1, 0, 0, null, 8),
	(25, 'neronko', 'zako9', 'cap25', 'tweet25', 100, 40, 1000, 4, 3, 4, 1, 0, 0, null, 9),
	(26, 'dneteko', 'zako10', 'cap26', 'tweet26', 130, 80, 200, 6, 6, 6, 3, 0, 0, null, 10),
	(27, 'dnekyuko', 'zako11', 'cap27', 'tweet27', 140, 50, 600, 4, 4, 200, 1, 0, 0, null, 11),
	(28, 'dneronko', 'zako12', 'cap28', 'tweet28', 150, 50, 1500, 8, 4, 8, 1, 0, 0, null, 12);

-- 船情報(初期ステータスと建造に必要なコイン)
create table ship_info (shipNo integer primary key, baseAttack integer, baseHp integer, baseSpeed integer, baseShotSpeed integer, needPoint integer);
insert into ship_info values
	(1, 10, 300, 10, 9, 0),
	(2, 15, 400, 15, 21, 1000),
	(3, 20, 2200, 12, 17, 3000),
	(4, 30, 1000, 20, 31, 6000),
	(5, 40, 5000, 10, 25, 10000);

-- 所有船情報 レベル0は未所有
create table owner_ship_info (shipNo integer primary key, shipNm text, imgNm text, attack integer, attackLv integer, hp integer, hpLv integer,
	speed integer, speedLv integer, shotSpeed integer, shotSpeedLv integer, shotNum integer, hadouWaitTime integer, imageSizeX integer, imageSizeY integer);
insert into owner_ship_info values
	(1, '武蔵', 'ship1', 10, 1, 300, 1, 10, 1, 9, 1, 1, 30, 260, 170),
	(2, 'インディ', 'ship2', 15, 0, 400, 0, 15, 0, 21, 0, 2, 25, 260, 170),
	(3, 'ガル', 'ship3', 20, 0, 2200, 0, 12, 0, 17, 0, 2, 25, 260, 170),
	(4, 'ヤマト', 'ship4', 30, 0, 1000, 0, 20, 0, 31, 0, 3, 20, 260, 170),
	(5, 'ドロン', 'ship5', 40, 0, 5000, 0, 10, 0, 25, 0, 3, 20, 260, 170);

-- ステータスレベル statusType 1:火力, 2:耐久, 3:速力, 4:射速
create table sutatus_level (shipNo integer, statusType integer, level integer, status integer, needPoint integer);
with recursive l(level) as (select 1 union all select level + 1 from l where level < 10)
insert into sutatus_level
	select shipNo, 1, level, baseAttack * (9 + level) / 10, 100 * shipNo * level from ship_info, l
	union all select shipNo, 2, level, baseHp * (9 + level) / 10, 100 * shipNo * level from ship_info, l
	union all select shipNo, 3, level, baseSpeed + level - 1, 100 * shipNo * level from ship_info, l
	union all select shipNo, 4, level, baseShotSpeed + level - 1, 100 * shipNo * level from ship_info, l;
-- v1.3 の値(Splash の UpdateDB_ver1_3_Main と同じ)
with v(shipNo, statusType, level, status) as (values
	(1, 4, 5, 13), (1, 4, 8, 16), (1, 4, 9, 17),
	(2, 3, 1, 15), (2, 3, 2, 16), (2, 3, 3, 17), (2, 3, 4, 20), (2, 3, 5, 22), (2, 3, 6, 24), (2, 3, 7, 27), (2, 3, 8, 32), (2, 3, 9, 37), (2, 3, 10, 40),
	(2, 4, 9, 29), (2, 4, 10, 30),
	(3, 2, 1, 2200), (3, 2, 2, 2400), (3, 2, 3, 2600), (3, 2, 4, 2800), (3, 2, 5, 3000), (3, 2, 6, 3200), (3, 2, 7, 3400), (3, 2, 8, 3600), (3, 2, 9, 3800),
	(3, 4, 1, 17),
	(4, 4, 1, 31), (4, 4, 2, 32), (4, 4, 3, 33), (4, 4, 4, 34), (4, 4, 5, 35), (4, 4, 6, 36), (4, 4, 7, 37), (4, 4, 8, 38),
	(5, 2, 2, 5500), (5, 2, 3, 6000), (5, 2, 4, 6500), (5, 2, 5, 7000), (5, 2, 6, 7600), (5, 2, 7, 8200), (5, 2, 8, 8800), (5, 2, 9, 9400))
update sutatus_level set status = v.status from v
	where sutatus_level.shipNo = v.shipNo and sutatus_level.statusType = v.statusType and sutatus_level.level = v.level;
