-- Plain rows for the master database: enough for the game to start, to create a player and to
-- run its jobs. Text columns hold dictionary keys; the dictionary itself (dictionary_m) is empty.
-- Times are Unix seconds; rates are in millionths.
INSERT INTO masterdata_version (id, version) VALUES (1, 1);

-- Two civilizations, their three ages, their first levels and the effect that each age raises. An age's row holds
-- what it takes to reach that age: a new player has the food and wood of the second and the stone and gold of the last.
INSERT INTO civilization_m (civilization_m_id, name, graphic, feature_description, details_description, startup_description, sort) VALUES
(1, 'CIVILIZATION_NAME_1', 'civ1', 'CIVILIZATION_FEATURE_1', 'CIVILIZATION_DETAILS_1', 'CIVILIZATION_STARTUP_1', 1),
(2, 'CIVILIZATION_NAME_2', 'civ2', 'CIVILIZATION_FEATURE_2', 'CIVILIZATION_DETAILS_2', 'CIVILIZATION_STARTUP_2', 2);
INSERT INTO civilization_age_m (civilization_m_id, age, increase_age_level, increase_age_period, increase_age_food, increase_age_wood, increase_age_stone, increase_age_gold) VALUES
(1, 1, 0, 0, 0, 0, 0, 0),
(1, 2, 1, 60, 500, 500, 0, 0),
(1, 3, 1, 60, 0, 0, 200, 200),
(2, 1, 0, 0, 0, 0, 0, 0),
(2, 2, 1, 60, 500, 500, 0, 0),
(2, 3, 1, 60, 0, 0, 200, 200);
INSERT INTO civilization_level_m (civilization_m_id, level, level_exp, civilization_point) VALUES
(1, 1, 0, 1), (1, 2, 100, 1), (1, 3, 300, 1), (1, 4, 600, 2), (1, 5, 1000, 2), (1, 6, 1500, 2),
(2, 1, 0, 1), (2, 2, 100, 1), (2, 3, 300, 1), (2, 4, 600, 2), (2, 5, 1000, 2), (2, 6, 1500, 2);
INSERT INTO civilization_effect_m (effect_id, effect_target, description, effect_rate) VALUES
(1, 1003, 'CIVILIZATION_EFFECT_1', 0), (2, 1002, 'CIVILIZATION_EFFECT_2', 0);
INSERT INTO civilization_effect_age_m (civilization_m_id, age, effect_id, effect_rate) VALUES
(1, 1, 1, 0), (1, 2, 1, 100000), (1, 3, 1, 200000),
(2, 1, 2, 0), (2, 2, 2, 100000), (2, 3, 2, 200000);
INSERT INTO person_level_m (level, level_exp, multi_build_limit, reward_civilization_point) VALUES
(1, 0, 1, 0), (2, 100, 1, 1), (3, 300, 2, 1), (4, 600, 2, 1), (5, 1000, 3, 1);
INSERT INTO person_title_m (id, name, grade, description) VALUES (1, 'TITLE_NAME_1', 1, 'TITLE_DESCRIPTION_1');
INSERT INTO tier_classes_m (id, tier_type, class_number, title, promotion_point, demotion_point, resources_bonus, enemy_ai, battle_resource_get_base, battle_resource_add_interval, battle_resource_start_value) VALUES
(1, 3, 1, 'TIER_TITLE_1', 100, 0, 0, 1, 10, 10, 100),
(2, 2, 1, 'TIER_TITLE_2', 300, 50, 100000, 1, 10, 10, 100),
(3, 1, 1, 'TIER_TITLE_3', 1000, 200, 200000, 1, 10, 10, 100);
INSERT INTO battle_rob_reward_m (id, tier_class_m_id, game_element_type, element_m_id, amount, rate) VALUES
(1, 1, 1, 0, 100, 1000000), (2, 2, 1, 0, 200, 1000000), (3, 3, 1, 0, 300, 1000000);
INSERT INTO country_m (id, name, graphic, sort_id) VALUES (1, 'COUNTRY_NAME_1', 'country-1', 1);
INSERT INTO message_loading_screen_m (id, dic_key) VALUES (1, 'LOADING_MESSAGE_1');
INSERT INTO help_m (id, help_big_category, help_small_category, description, image, sort) VALUES (1, 'HELP_BIG_CATEGORY_1', 'HELP_SMALL_CATEGORY_1', 'HELP_DESCRIPTION_1', NULL, 1);
INSERT INTO ui_dic_mapping_m (ui_key, dic_key) VALUES ('HELP_INQUIRY_TYPE_1', 'HELP_INQUIRY_TYPE_1'), ('HELP_INQUIRY_TYPE_2', 'HELP_INQUIRY_TYPE_2');
INSERT INTO ng_word_m (id, word) VALUES (1, 'admin');
INSERT INTO asset_bundle_list_m (platform, filename, filesize, hash, asset_bundle_upload_history_id) VALUES (0, 'font-0.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1);
-- The bundles of the first battle, fetched before it.
INSERT INTO asset_bundle_list_m (platform, filename, filesize, hash, asset_bundle_upload_history_id) VALUES
(0, 'Effects.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'Shaders.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'ai-building.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'ai-hero.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'ai-player-tutorial.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'ai-skill.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'ai-weapon.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'building-resource.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'building-under-construction-4x4-b.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'garrison-1.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'landscape-battle001.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'map-object-0001-forest0.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'map-object-0001-forest1.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'map-object-0001-pond.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'map-object-0001-stone0.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'map-object-0001-stone1.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'map-object-0001-stone2.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'map-object-0001-stonearea.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'map-object-0001-stoneareaex1.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'map-object-0001-stoneareaex2.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'map-object-0001-stoneareaex3.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'map-object-0001-stoneareaex4.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'map-object-0001-stoneareaex5.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'map-object-0001-stoneareaex6.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'map-object-0001-stoneareaex7.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'map-object-0001-tree0.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'map-object-0001-tree1.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'map-object-0001-tree2.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'map-object-0001.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'soldier-1.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'soldier-2.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'ui-background.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'ui-battle.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'ui-hero-thumb00.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'ui-hero00.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'unit-hero-1.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'unit-hero-2.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'unit-texture-worker-man-european.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1),
(0, 'unit-worker-man-european.unity3d', 0, 'da39a3ee5e6b4b0d3255bfef95601890afd80709', 1);
INSERT INTO alliance_level_m (level, max_member, need_exp) VALUES (1, 10, 0), (2, 20, 1000);
INSERT INTO alliance_emblem_m (id, name, description, graphic, obtain_type, alliance_level) VALUES
(1, 'ALLIANCE_EMBLEM_NAME_1', 'ALLIANCE_EMBLEM_DESCRIPTION_1', 'emblem-1', 0, 1);
INSERT INTO alliance_activity_m (activity_id, activity_message) VALUES
(1, 'ALLIANCE_ACTIVITY_MESSAGE_1'), (2, 'ALLIANCE_ACTIVITY_MESSAGE_2'), (3, 'ALLIANCE_ACTIVITY_MESSAGE_3'),
(4, 'ALLIANCE_ACTIVITY_MESSAGE_4'), (5, 'ALLIANCE_ACTIVITY_MESSAGE_5');

-- Heroes: three of the first civilization, the ones a new player of either civilization gets.
INSERT INTO hero_skill_m (id, name, short_description, description, graphic, skill_type, skill_category, skill_effect_type, skill_target_id, skill_time, skill_charge_time, skill_count_limit, skill_add_status1, skill_add_status2, skill_add_status3) VALUES
(1, 'SKILL_NAME_1', 'SKILL_SHORT_DESCRIPTION_1', 'SKILL_DESCRIPTION_1', 'skill-1', 1, 1, 3000, 1, 10000000, 30000000, 1, 1, 0, 0);
INSERT INTO hero_skill_target_m (id, target_type) VALUES (1, 1);
INSERT INTO skill_state_change_m (id, effect_target, effect_value, rate, effect_time) VALUES (1, 100, 1100000, 1000000, 10);
INSERT INTO hero_m (hero_m_id, name, civilization_m_id, rarity, graphic, hero_animation, horse_model_type, horse_texture_type, skill_id, description, voice_se) VALUES
(1, 'HERO_NAME_1', 1, 1, 'hero-1', 'hero-1', 1, 1, 1, 'HERO_DESCRIPTION_1', '1'),
(2, 'HERO_NAME_2', 1, 2, 'hero-2', 'hero-2', 1, 1, 1, 'HERO_DESCRIPTION_2', '2'),
(3, 'HERO_NAME_3', 1, 3, 'hero-3', 'hero-3', 2, 2, 1, 'HERO_DESCRIPTION_3', '3');
INSERT INTO initial_heroes_m (civilization_m_id, sort_id, hero_m_id) VALUES (1, 1, 1), (1, 2, 2), (1, 3, 3), (2, 1, 1), (2, 2, 2), (2, 3, 3);
INSERT INTO hero_level_m (hero_m_id, level, level_exp, next_level_exp, soldier_type, soldier_category, bonus_parameter1, parameter1_rate, bonus_parameter2, parameter2_rate, bonus_parameter3, parameter3_rate, sortie_time, max_number_of_soldier) VALUES
(1, 1, 0, 100, 10, 10, 1, 1000000, 2, 1000000, 0, NULL, 10, 5),
(1, 2, 100, 300, 10, 10, 1, 1100000, 2, 1100000, 0, NULL, 10, 6),
(1, 3, 300, 600, 10, 10, 1, 1200000, 2, 1200000, 0, NULL, 10, 7),
(1, 4, 600, 1000, 10, 10, 1, 1300000, 2, 1300000, 0, NULL, 10, 8),
(1, 5, 1000, 1000, 10, 10, 1, 1400000, 2, 1400000, 0, NULL, 10, 9),
(2, 1, 0, 100, 20, 20, 1, 1000000, 3, 1000000, 0, NULL, 10, 5),
(2, 2, 100, 300, 20, 20, 1, 1100000, 3, 1100000, 0, NULL, 10, 6),
(2, 3, 300, 600, 20, 20, 1, 1200000, 3, 1200000, 0, NULL, 10, 7),
(2, 4, 600, 1000, 20, 20, 1, 1300000, 3, 1300000, 0, NULL, 10, 8),
(2, 5, 1000, 1000, 20, 20, 1, 1400000, 3, 1400000, 0, NULL, 10, 9),
(3, 1, 0, 100, 50, 50, 2, 1000000, 5, 1000000, 0, NULL, 10, 5),
(3, 2, 100, 300, 50, 50, 2, 1100000, 5, 1100000, 0, NULL, 10, 6),
(3, 3, 300, 600, 50, 50, 2, 1200000, 5, 1200000, 0, NULL, 10, 7),
(3, 4, 600, 1000, 50, 50, 2, 1300000, 5, 1300000, 0, NULL, 10, 8),
(3, 5, 1000, 1000, 50, 50, 2, 1400000, 5, 1400000, 0, NULL, 10, 9);
INSERT INTO hero_level_cap_m (rarity, level_cap_up_count, level_cap) VALUES
(1, 0, 3), (1, 1, 4), (1, 2, 5), (2, 0, 3), (2, 1, 4), (2, 2, 5), (3, 0, 4), (3, 1, 5);
INSERT INTO merge_cost_m (hero_rarity, cost_food, cost_wood, cost_stone, cost_gold) VALUES
(1, 100, 100, 0, 0), (2, 200, 200, 0, 0), (3, 400, 400, 100, 100);
INSERT INTO merge_cost_enchant_m (hero_level, rate) VALUES (1, 1000000), (2, 1000000), (3, 1000000), (4, 1000000), (5, 1000000);
INSERT INTO deck_pack_m (deck_pack_m_id, order_id, hero_m_id, hero_level, soldier_id, soldier_quantity, enemy_ai) VALUES
(1, 0, 1, 1, 1, 5, 1), (1, 1, 2, 1, 2, 5, 1),
(2, 0, 1, 1, 1, 3, 1);

-- Soldiers: every soldier type has its category; two soldiers are trained.
INSERT INTO battle_soldier_category_m (soldier_type, soldier_category) VALUES
(10, 10), (20, 20), (30, 40), (40, 40), (50, 50), (100, 50), (110, 10), (120, 50), (130, 10), (140, 40), (150, 10), (160, 40), (170, 10);
INSERT INTO battle_soldier_m (id, name, soldier_type, required_technology_m_id, hp, base_battle_power, attack_power, move_speed, max_attack_range, attack_speed, defense_power, range_defense_power, description, short_description, cost, period_produce_sec, sort, range_attack_flag) VALUES
(1, 'SOLDIER_NAME_1', 10, 3, 100, 10, 10, 100, 1, 1000, 5, 5, 'SOLDIER_DESCRIPTION_1', 'SOLDIER_SHORT_DESCRIPTION_1', 10, 10000000, 1, 0),
(2, 'SOLDIER_NAME_2', 20, 1, 120, 12, 12, 100, 1, 1000, 6, 4, 'SOLDIER_DESCRIPTION_2', 'SOLDIER_SHORT_DESCRIPTION_2', 12, 12000000, 2, 0),
(3, 'SOLDIER_NAME_3', 50, 4, 80, 10, 12, 100, 5, 1000, 4, 6, 'SOLDIER_DESCRIPTION_3', 'SOLDIER_SHORT_DESCRIPTION_3', 12, 12000000, 3, 1);
INSERT INTO battle_soldier_graphic_m (battle_soldier_m_id, civilization_m_id, graphic, soldier_texture, graphic_2d, horse_model_type, horse_texture_type) VALUES
(1, 1, 'soldier-1', 'soldier-1', 'soldier-1', 1, 1),
(2, 1, 'soldier-2', 'soldier-2', 'soldier-2', 1, 1),
(3, 1, 'soldier-3', 'soldier-3', 'soldier-3', 1, 1),
(1, 2, 'soldier-1', 'soldier-1', 'soldier-1', 1, 1),
(2, 2, 'soldier-2', 'soldier-2', 'soldier-2', 1, 1),
(3, 2, 'soldier-3', 'soldier-3', 'soldier-3', 1, 1);

-- Technology: one that unlocks the second soldier and one that shortens the first soldier's training, open to the
-- first civilization for a civilization point each; the other soldiers' come with the first age.
INSERT INTO technology_m (technology_m_id, name, age, level, graphic, effect_description, effect_rate, target_category, target_id, civilization_point, age_unlock, campaign_unlock, common_bundle, background_graphic, confirm_background_graphic, class_icon_graphic) VALUES
(1, 'TECHNOLOGY_NAME_1', 1, 1, 'tech-1', 'TECHNOLOGY_EFFECT_1', 0, 1, 2, 1, 0, 0, 0, 'tech-bg-1', 'tech-bg-confirm-1', 'tech-class-1'),
(2, 'TECHNOLOGY_NAME_2', 1, 1, 'tech-2', 'TECHNOLOGY_EFFECT_2', 0, 2, 1, 0, 1, 0, 0, 'tech-bg-1', 'tech-bg-confirm-1', 'tech-class-1'),
(3, 'TECHNOLOGY_NAME_3', 1, 1, 'tech-3', 'TECHNOLOGY_EFFECT_3', 0, 1, 1, 0, 1, 0, 0, 'tech-bg-3', 'tech-bg-confirm-3', 'tech-class-3'),
(4, 'TECHNOLOGY_NAME_4', 1, 1, 'tech-4', 'TECHNOLOGY_EFFECT_4', 0, 1, 3, 0, 1, 0, 0, 'tech-bg-4', 'tech-bg-confirm-4', 'tech-class-4'),
(5, 'TECHNOLOGY_NAME_5', 1, 1, 'tech-5', 'TECHNOLOGY_EFFECT_5', 100000, 6, 10, 1, 0, 0, 0, 'tech-bg-5', 'tech-bg-confirm-5', 'tech-class-5');
INSERT INTO technology_civilization_m (technology_m_id, civilization_m_id) VALUES (1, 1), (2, 1), (3, 1), (4, 1), (5, 1), (2, 2), (3, 2), (4, 2);
INSERT INTO technology_tile_mesh_m (category_id, technology_m_id, x, y, tile_type) VALUES (1, 1, 0, 0, 0), (1, 2, 1, 0, 0), (1, 5, 0, 1, 0);
INSERT INTO technology_interior_soldier_time_m (technology_m_id, soldier_category, effect_rate) VALUES (5, 10, 100000);
INSERT INTO technology_pack_m (technology_pack_id, technology_m_id) VALUES (1, 1), (1, 2);

-- City buildings: town center, a farm, a barracks, three levels each; an embassy of one level; a store house of three;
-- expand objects of the three sizes, whose removal costs gold, more for each of the size removed before.
INSERT INTO building_m (building_m_id, name, civilization_m_id, age, graphic, size_x, size_y, destroy_enabled, storage_enabled, sort, release_start, release_end, building_category, select_se, ambient_se) VALUES
(1, 'BUILDING_NAME_1', NULL, 1, 'towncenter', 4, 4, 0, 1, 1, 0, 2147483647, 1, 'building_select', 'building_ambient'),
(2, 'BUILDING_NAME_2', NULL, 1, 'farm', 2, 2, 1, 0, 2, 0, 2147483647, 11, 'building_select', 'building_ambient'),
(3, 'BUILDING_NAME_3', NULL, 1, 'barracks', 2, 2, 1, 0, 3, 0, 2147483647, 31, 'building_select', 'building_ambient'),
(4, 'BUILDING_NAME_4', NULL, 1, 'embassy', 2, 2, 1, 0, 4, 0, 2147483647, 60, 'building_select', 'building_ambient'),
(5, 'BUILDING_NAME_5', NULL, 1, 'storehouse', 2, 2, 1, 1, 5, 0, 2147483647, 20, 'building_select', 'building_ambient'),
(6, 'BUILDING_NAME_6', NULL, 1, 'expand-1x1', 1, 1, 0, 0, 6, 0, 2147483647, 90, 'building_select', 'building_ambient'),
(7, 'BUILDING_NAME_7', NULL, 1, 'expand-2x2', 2, 2, 0, 0, 7, 0, 2147483647, 90, 'building_select', 'building_ambient'),
(8, 'BUILDING_NAME_8', NULL, 1, 'expand-4x4', 4, 4, 0, 0, 8, 0, 2147483647, 90, 'building_select', 'building_ambient');
INSERT INTO building_level_m (building_m_id, building_level, cost_food, cost_wood, cost_stone, cost_gold, cost_money, period_build_sec, destroy_cost_sec, gain_civ_exp, short_description, description) VALUES
(1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 'BUILDING_SHORT_DESCRIPTION_1', 'BUILDING_DESCRIPTION_1'),
(1, 2, 500, 500, 0, 0, 0, 600, 0, 50, 'BUILDING_SHORT_DESCRIPTION_1', 'BUILDING_DESCRIPTION_1'),
(1, 3, 1000, 1000, 200, 200, 0, 1800, 0, 100, 'BUILDING_SHORT_DESCRIPTION_1', 'BUILDING_DESCRIPTION_1'),
(2, 1, 0, 50, 0, 0, 0, 10, 5, 10, 'BUILDING_SHORT_DESCRIPTION_2', 'BUILDING_DESCRIPTION_2'),
(2, 2, 0, 100, 0, 0, 0, 60, 5, 20, 'BUILDING_SHORT_DESCRIPTION_2', 'BUILDING_DESCRIPTION_2'),
(2, 3, 0, 200, 0, 0, 0, 300, 5, 30, 'BUILDING_SHORT_DESCRIPTION_2', 'BUILDING_DESCRIPTION_2'),
(3, 1, 50, 100, 0, 0, 0, 30, 5, 10, 'BUILDING_SHORT_DESCRIPTION_3', 'BUILDING_DESCRIPTION_3'),
(3, 2, 100, 200, 0, 0, 0, 120, 5, 20, 'BUILDING_SHORT_DESCRIPTION_3', 'BUILDING_DESCRIPTION_3'),
(3, 3, 200, 400, 0, 0, 0, 600, 5, 30, 'BUILDING_SHORT_DESCRIPTION_3', 'BUILDING_DESCRIPTION_3'),
(4, 1, 50, 50, 0, 0, 0, 10, 5, 10, 'BUILDING_SHORT_DESCRIPTION_4', 'BUILDING_DESCRIPTION_4'),
(5, 1, 0, 50, 0, 0, 0, 10, 5, 10, 'BUILDING_SHORT_DESCRIPTION_5', 'BUILDING_DESCRIPTION_5'),
(5, 2, 0, 100, 0, 0, 0, 30, 5, 20, 'BUILDING_SHORT_DESCRIPTION_5', 'BUILDING_DESCRIPTION_5'),
(5, 3, 0, 0, 1000, 0, 0, 60, 5, 30, 'BUILDING_SHORT_DESCRIPTION_5', 'BUILDING_DESCRIPTION_5');
INSERT INTO building_graphic_m (building_m_id, age, grade, civilization_common) VALUES
(1, 1, 1, 0), (2, 1, 0, 1), (3, 1, 0, 0), (4, 1, 0, 0), (5, 1, 0, 0);
INSERT INTO building_limit_m (building_m_id, min_player_level, build_limit) VALUES
(1, 1, 1), (2, 1, 2), (2, 3, 4), (3, 1, 1), (4, 1, 1), (5, 1, 1);
INSERT INTO building_resource_gain_m (building_m_id, building_level, produce_per_hour, pool_amount) VALUES
(2, 1, 3600, 100), (2, 2, 200, 1000), (2, 3, 300, 1500);
INSERT INTO building_resource_stock_m (building_m_id, building_level, food, wood, stone, gold) VALUES
(1, 1, 1000, 1000, 500, 500), (1, 2, 2000, 2000, 1000, 1000), (1, 3, 4000, 4000, 2000, 2000),
(5, 1, 500, 500, 250, 250), (5, 2, 1000, 1000, 500, 500), (5, 3, 2000, 2000, 1000, 1000);
INSERT INTO building_soldier_training_type_m (building_m_id, battle_soldier_m_id, cost_food, cost_wood, cost_stone, cost_gold, period_produce_sec) VALUES
(3, 1, 20, 10, 0, 0, 30), (3, 2, 30, 20, 0, 0, 40), (3, 3, 25, 15, 0, 0, 40);
INSERT INTO building_soldier_training_level_m (building_m_id, building_level, simultaneously_training_count, cost_resource_rate) VALUES
(3, 1, 5, 0), (3, 2, 10, 0), (3, 3, 15, 0);
INSERT INTO building_soldier_stock_m (building_m_id, building_level, capacity) VALUES
(1, 1, 20), (1, 2, 40), (3, 1, 20), (3, 2, 40), (3, 3, 60);
INSERT INTO building_technology_m (building_m_id, technology_m_id, building_level_limit) VALUES (3, 1, 2);
INSERT INTO city_expand_object_cost_m (destroyed_count, size_x, size_y, cost_food, cost_wood, cost_stone, cost_gold) VALUES
(0, 1, 1, 0, 0, 0, 50), (1, 1, 1, 0, 0, 0, 100), (0, 2, 2, 0, 0, 0, 100), (1, 2, 2, 0, 0, 0, 200), (0, 4, 4, 0, 0, 0, 200), (1, 4, 4, 0, 0, 0, 400);

-- Battle: a garrison, a map, an opponent.
INSERT INTO battle_building_m (battle_building_m_id, name, size_x, size_y, building_type, sort) VALUES
(1, 'BATTLE_BUILDING_NAME_1', 4, 4, 1, 1);
INSERT INTO battle_building_level_m (battle_building_m_id, level, required_technology_m_id, battle_build_cost, build_time, hp, base_battle_power, attack_power, field_view, min_attack_range, max_attack_range, attack_speed, defense_power, range_defense_power, description, range_attack_flag, battle_cap) VALUES
(1, 1, 2, 0, 0, 1000, 10, 10, 10, 0, 5, 1000, 10, 10, 'BATTLE_BUILDING_DESCRIPTION_1', 1, 0);
INSERT INTO battle_building_graphic_m (battle_building_m_id, level, civilization_m_id, graphic, common_bundle) VALUES
(1, 1, 1, 'garrison-1', 0), (1, 1, 2, 'garrison-1', 0);
INSERT INTO battle_building_preparation_m (battle_building_age, preparation_rate) VALUES (1, 1000000), (2, 1000000), (3, 1000000);
INSERT INTO battle_map_m (id, map_data, description, weather, map_object, effect, time_limit_sec, use_target, size_x, size_y) VALUES
(1, 1, 'MAP_DESCRIPTION_1', 1, 1, 3, 300, 1, 1280, 1280);
INSERT INTO battle_npc_m (battle_npc_id, campaign_category_id, name, level, icon_hero_m_id, title_m_id, civilization_m_id, civilization_level, civilization_age, tier_class_m_id, deck_pack_m_id, technology_pack_id) VALUES
(1, 1, 'NPC_NAME_1', 1, 1, 1, 1, 1, 1, 1, 1, 1);
INSERT INTO battle_tutorial_m (battle_tutorial_id, tutorial_id, player_civ, player_age, player_technology_pack_id, player_deck_id, player_garrison_hp, enemy_civ, enemy_age, enemy_technology_pack_id, enemy_deck_id, enemy_garrison_hp, time_limit_sec, battle_map_id, fog_enable, initial_battle_resource, battle_resource_add_interval) VALUES
(1, 3, 1, 1, 1, 1, 1000, 1, 1, 1, 1, 500, 300, 1, 0, 100, 10);

-- Campaign: one category, two scenarios, their easy, normal and hard levels, their conditions and rewards; the
-- treasures the world map holds. The first easy level's opponent is one hero of three soldiers (deck 2), which a new
-- player's one trained hero can beat.
INSERT INTO world_map_campaign_category_m (campaign_category_id, name, sort) VALUES (1, 'CAMPAIGN_CATEGORY_NAME_1', 1);
INSERT INTO world_map_campaign_category_position_m (id, campaign_category_id, position_type, x, y) VALUES (1, 1, 1, 0, 0);
INSERT INTO world_map_campaign_scenario_m (id, campaign_scenario_id, campaign_category_id, name, sort) VALUES (1, 1, 1, 'CAMPAIGN_SCENARIO_NAME_1', 1),
(2, 2, 1, 'CAMPAIGN_SCENARIO_NAME_2', 2);
INSERT INTO world_map_treasure_m (game_element_type, graphic) VALUES (1, 'worldmap-treasure-1'), (3, 'worldmap-treasure-3');
INSERT INTO campaign_condition_m (id, title, description, target_type, target_id, target_quantity, action_type, ai_priority, ai_action_id) VALUES
(1, 'CAMPAIGN_CONDITION_TITLE_1', 'CAMPAIGN_CONDITION_DESCRIPTION_1', 101, -1, 1, 2, 0, 0),
(2, 'CAMPAIGN_CONDITION_TITLE_2', 'CAMPAIGN_CONDITION_DESCRIPTION_2', 1, -1, 1, 2, 0, 0);
INSERT INTO campaign_win_condition_pack_m (win_condition_pack_id, campaign_condition_id) VALUES (1, 1);
INSERT INTO campaign_lose_condition_pack_m (lose_condition_pack_id, campaign_condition_id) VALUES (1, 2);
INSERT INTO campaign_level_m (id, campaign_scenario_id, difficulty, battle_map_id, time_limit_sec, enemy_civilization_m_id, enemy_age, enemy_technology_pack_id, enemy_deck_id, reinforcement_deck_id, enemy_hero_name, enemy_hero_level, win_condition_pack_id, lose_condition_pack_id, victory_condition, victory_condition_detail, battle_tutorial_id, fog_enable) VALUES
(1, 1, 2, 1, 300, 1, 1, 1, 1, 0, 'NPC_NAME_1', 1, 1, 1, 'CAMPAIGN_VICTORY_CONDITION_1', 'CAMPAIGN_VICTORY_CONDITION_DETAIL_1', NULL, 0),
(2, 1, 1, 1, 300, 1, 1, 1, 2, 0, 'NPC_NAME_1', 1, 1, 1, 'CAMPAIGN_VICTORY_CONDITION_1', 'CAMPAIGN_VICTORY_CONDITION_DETAIL_1', NULL, 0),
(3, 1, 3, 1, 300, 1, 1, 1, 1, 0, 'NPC_NAME_1', 1, 1, 1, 'CAMPAIGN_VICTORY_CONDITION_1', 'CAMPAIGN_VICTORY_CONDITION_DETAIL_1', NULL, 0),
(4, 2, 1, 1, 300, 1, 1, 1, 1, 0, 'NPC_NAME_1', 1, 1, 1, 'CAMPAIGN_VICTORY_CONDITION_1', 'CAMPAIGN_VICTORY_CONDITION_DETAIL_1', NULL, 0),
(5, 2, 2, 1, 300, 1, 1, 1, 1, 0, 'NPC_NAME_1', 1, 1, 1, 'CAMPAIGN_VICTORY_CONDITION_1', 'CAMPAIGN_VICTORY_CONDITION_DETAIL_1', NULL, 0),
(6, 2, 3, 1, 300, 1, 1, 1, 1, 0, 'NPC_NAME_1', 1, 1, 1, 'CAMPAIGN_VICTORY_CONDITION_1', 'CAMPAIGN_VICTORY_CONDITION_DETAIL_1', NULL, 0);
INSERT INTO campaign_reward_m (id, campaign_scenario_id, difficulty, is_first, game_element_type, element_m_id, amount, rate) VALUES
(1, 1, 2, 1, 1, 0, 100, 1000000),
(2, 1, 2, 0, 3, 0, 50, 1000000),
(3, 1, 1, 1, 1, 0, 100, 1000000),
(4, 1, 1, 0, 3, 0, 50, 1000000);

-- Shop, items, secret box, objective, login bonus.
INSERT INTO item_m (item_m_id, name, effect_type, effect_value, graphic, atlas, description, use_message) VALUES
(1, 'ITEM_NAME_1', 1, 1, 'item-ticket-1', 1, 'ITEM_DESCRIPTION_1', 'ITEM_USE_MESSAGE_1'),
(2, 'ITEM_NAME_2', 2, 150, 'item-merge-1', 1, 'ITEM_DESCRIPTION_2', 'ITEM_USE_MESSAGE_2');
INSERT INTO google_product_m (product_id, price, amount, name, start, end, graphic) VALUES
('gem_1', 120, 100, 'PRODUCT_NAME_1', 0, 2147483647, 'item-gem-1'),
('gem_2', 600, 550, 'PRODUCT_NAME_2', 0, 2147483647, 'item-gem-2');
INSERT INTO shop_commodity_m (id, shop_type, shop_title, description, release_start, release_end, game_element_type, element_m_id, cost_type, default_cost, buying_limit, num_days_reset_limit, commodity_amount, newcomer_hours, graphic, atlas) VALUES
(1, 2, 'SHOP_TITLE_1', 'SHOP_DESCRIPTION_1', 0, 2147483647, 10, 1, 1, 5, 0, 0, 1, 0, 'item-ticket-1', 1),
(2, 2, 'SHOP_TITLE_2', 'SHOP_DESCRIPTION_2', 0, 2147483647, 1, NULL, 1, 5, 5, 1, 1000, 0, 'item-food-1', 1);
INSERT INTO secret_box_m (secret_box_m_id, secret_box_type, name, sort, cost_amount, time_start, time_end, bonus_item_id, quantity, event_description, asset) VALUES
(1, 1, 'SECRET_BOX_NAME_1', 1, 10, 0, 2147483647, NULL, 1, 'SECRET_BOX_EVENT_DESCRIPTION_1', 'secretbox-1'),
(2, 2, 'SECRET_BOX_NAME_2', 2, 1, 0, 2147483647, NULL, 1, 'SECRET_BOX_EVENT_DESCRIPTION_2', 'secretbox-2');
INSERT INTO secret_box_drop_group_m (secret_box_m_id, rarity, rate) VALUES (1, 1, 700000), (1, 2, 250000), (1, 3, 50000), (2, 1, 800000), (2, 2, 200000);
INSERT INTO secret_box_drop_m (secret_box_m_id, hero_m_id, sort) VALUES (1, 1, 1), (1, 2, 2), (1, 3, 3), (2, 1, 1), (2, 2, 2);
INSERT INTO secret_box_ticket_m (secret_box_m_id, item_m_id) VALUES (1, 1);
INSERT INTO objective_m (id, name, objective_group, group_sort_id, description, visible, criterion, reward_pack_id, title_id, visible_progress) VALUES
(1, 'OBJECTIVE_NAME_1', 1620, 1, 'OBJECTIVE_DESCRIPTION_1', 1, 1, 1, 1, 1),
(2, 'OBJECTIVE_NAME_2', 6001, 1, 'OBJECTIVE_DESCRIPTION_2', 0, 1, 2, NULL, 1);
INSERT INTO objective_guide_m (objective_m_id, requires_objective_id) VALUES (1, NULL);
INSERT INTO objective_guide_sequence_m (objective_m_id, sequence_no, command, target_value) VALUES (1, 1, 1, 2);
-- The first objective's rewards: gems and its title; the second's, for a deck saved: gems and enchant materials.
INSERT INTO objective_reward_pack_m (reward_pack_id, sort_id, game_element_type, element_m_id, amount, show_delay) VALUES (1, 1, 6, 0, 10, 0), (1, 2, 60, 1, 1, 0),
(2, 1, 6, 0, 110, 0), (2, 2, 10, 2, 3, 0);
INSERT INTO login_bonus_m (consecutive_day, chance_count, bonus_pack_id, bonus_start, bonus_end) VALUES (1, 1, 1, 0, 2147483647);
INSERT INTO login_bonus_pack_m (pack_id, box_index, reward_type, reward_id, reward_amount) VALUES
(1, 1, 1, 0, 100), (1, 2, 3, 0, 100), (1, 3, 6, 0, 5);
INSERT INTO reward_reason_m (id, description) VALUES (0, 'REWARD_REASON_0');
INSERT INTO sns_share_word_m (id, share_type, share_default_word) VALUES
(1, 1, 'SNS_SHARE_DEFAULT_WORD_1'), (2, 2, 'SNS_SHARE_DEFAULT_WORD_2'), (3, 3, 'SNS_SHARE_DEFAULT_WORD_3'), (4, 4, 'SNS_SHARE_DEFAULT_WORD_4'),
(5, 5, 'SNS_SHARE_DEFAULT_WORD_5');

-- Tutorials: the city tutorial and the technology tutorial each have one step; the first battle's tutorial shows the
-- win condition, sends the heroes to war, waits for them to reach the enemy and ends.
INSERT INTO tutorial_sequence_m (tutorial_id, sequence_no, command, target_value, message, message_position, waiting_time) VALUES
(1, 1, 1, NULL, 'TUTORIAL_MESSAGE_1_1', 1, 0),
(2, 1, 8, 1, 'TUTORIAL_MESSAGE_2_1', 1, 0),
(3, 1, 102, NULL, 'TUTORIAL_MESSAGE_3_1', 1, 0),
(3, 2, 117, NULL, 'TUTORIAL_MESSAGE_3_2', 2, 0),
(3, 3, 108, NULL, 'TUTORIAL_MESSAGE_3_3', 1, 0),
(3, 4, 118, NULL, 'TUTORIAL_MESSAGE_3_4', 1, 0);

-- Constants and parameters that the client reads when it loads.
INSERT INTO aoe_constant (constant_key, constant_value) VALUES
('COST_DECK_ENABLE_PAGE', 100),
('COST_PENALTY_COEFFICIENT_UNIQUE_SOLDIER', 1000000),
('MAX_DECK_ENABLE_PAGE', 5),
('EXPLORE_BASE_RATE', 500000),
('EXPLORE_BE_FRIEND_AT_RATE', 100000),
('EXPLORE_AMOUNT_RATE', 100000),
('EXPLORED_AMOUNT_RATE', 100000),
('MAX_EXPLORE_AMOUNT', 1000),
('RESOURCE_CONTRIBUTION_WOOD_PROPORTION', 4),
('RESOURCE_CONTRIBUTION_FOOD_PROPORTION', 4),
('RESOURCE_CONTRIBUTION_GOLD_PROPORTION', 4),
('RESOURCE_CONTRIBUTION_STONE_PROPORTION', 4),
('RESOURCE_CONTRIBUTION_AMOUNT', 100),
('RESOURCE_CONTRIBUTION_NEXT_AMOUNT', 100),
('RESOURCE_CONTRIBUTION_PUSH_SECOND', 3600),
('MARKETPLACE_GIVING_MIN_LOT', 100),
('ALLIANCE_SCOUT_PER_PAGE', 10),
('ALLIANCE_SCOUT_OPEN_INTERVAL', 3600),
('ALLIANCE_MEMBER_ASSIST_INTERVAL', 3600),
('ALLIANCE_MEMBER_ASSIST_RESOURCE', 100),
('ALLIANCE_TRANSFER_LOCK_INTERVAL', 24),
('ALLIANCE_NAME_CHANGE_INTERVAL', 86400),
('ALLIANCE_REVENGE_TIME_LIMIT', 86400),
('ALLIANCE_REVENGE_LIST_LIMIT', 10),
('ALLIANCE_PERSON_REVENGE_LIMIT', 3),
('ALLIANCE_SCOUT_MAX_NUMBER', 10),
('COUNTRY_M_ID_DEFAULT', 1),
('ASYNC_UNLOCK_SCENARIO_NUMBER', 1),
('TIRE_GOLD_WIN_CONSECUTIVE_AMOUNT', 3),
('ASYNC_CHANGE_BASE_COST', 10),
('BUILDING_APPEARANCE_CHANGE_RATE', 1000000),
('BATTLE_BUILDING_AMOUNT', 5),
('BATTLE_WEAPON_AMOUNT', 5),
('BATTLE_RESOURCE_AMOUNT', 100),
('BATTLE_RESOURCE_FIRST_AMOUNT', 100),
('BATTLE_RESOURCE_SET_INTERVAL', 10),
('BATTLE_RESOURCE_START_VALUE', 100),
('BATTLE_RESOURCE_GET_LIMIT', 1000),
('BATTLE_RESOURCE_GET_BASE', 10),
('BATTLE_RESOURCE_GET_BASE_ADD_INTERVAL', 10),
('BATTLE_RESOURCE_GET_WAIT_TIME', 10),
('BATTLE_RECOVERY_BR_RATE', 500000),
('BATTLE_RECOVERY_WEAPON_BR_RATE', 500000),
('BATTLE_RECOVERY_TIME_RATE', 500000),
('BATTLE_WORKER_MOVE_SPEED', 100),
('BATTLE_WORKER_MOVE_SPEED_BUILD', 100),
('BATTLE_WORKER_BATTLERESOURCE_AMOUNT', 10),
('BATTLE_WORKER_INTERVAL', 10),
('BATTLE_WORKER_FIRST_INTERVAL', 5),
('BATTLE_BUILDING_HP_RATE', 1000000),
('BATTLE_ROB_START_TIER', 1),
('BATTLE_ROB_LIMIT_DAY', 3),
('BATTLE_ROB_INTERVAL_MIN', 60),
('BATTLE_ROB_INTERVAL_MAX', 120),
('BATTLE_ROB_REQUEST_POLLING_INTERVAL', 60),
('HERO_SELL_CALC_B', 1000000),
('HERO_SELL_CALC_C', 1000000),
('HERO_SELL_CALC_F', 1000000),
('HERO_SELL_CALC_H', 1000000),
('SHOP_RESOURCE_RATE', 1000000),
('GEM_VALUE_SEGM_A', 60),
('GEM_VALUE_SEGM_B', 3600),
('GEM_VALUE_SEGM_C', 86400),
('GEM_VALUE_SEGM_D', 604800),
('GEM_VALUE_BASE_P', 1),
('GEM_VALUE_BASE_Q', 20),
('GEM_VALUE_BASE_R', 260),
('GEM_VALUE_BASE_S', 1000),
('RESOURCE_VALUE_SEGM_A', 100),
('RESOURCE_VALUE_SEGM_B', 1000),
('RESOURCE_VALUE_SEGM_C', 10000),
('RESOURCE_VALUE_SEGM_D', 100000),
('RESOURCE_VALUE_SEGM_E', 1000000),
('RESOURCE_VALUE_SEGM_F', 10000000),
('RESOURCE_VALUE_BASE_A', 1),
('RESOURCE_VALUE_BASE_B', 5),
('RESOURCE_VALUE_BASE_C', 25),
('RESOURCE_VALUE_BASE_D', 125),
('RESOURCE_VALUE_BASE_E', 600),
('RESOURCE_VALUE_BASE_F', 3000),
('TIPS_DISPLAY_TIME', 5),
('CIVILIZATION_DISPLAY_TIME', 5),
('HIGH_RARITY_HERO_LEVEL', 4),
('TUTORIAL_FIRST_BUILD_POSITION_X', 10),
('TUTORIAL_FIRST_BUILD_POSITION_Y', 10),
('TUTORIAL_BATTLE_BUILDING_TIME_RATE', 1000000),
('TUTORIAL_CITY_BUILDING_TIME_RATE', 1000000),
('CITY_TUTORIAL_ID', 1),
('TECHNOLOGY_TUTORIAL_ID', 2),
('FIRST_BATTLE_TUTORIAL_ID', 1),
('INITIAL_SOLDIER_ID', 1),
('INFORMATION_SUMMARY_LOAD_NUMBER', 10),
('SECRET_BOX_RARITY_SUPER_RARE', 5),
('SECRET_BOX_RARITY_RARE_PLUS', 4),
('SECRET_BOX_RARITY_RARE', 3),
('SECRET_BOX_ANIMATION_HEROS_DEFAULT_NUM', 1),
('CAMPAIGN_REWARD_RESOURCE_PENALTY_AGE_DIFFERENCE_01', 1000000),
('CAMPAIGN_REWARD_RESOURCE_PENALTY_AGE_DIFFERENCE_02', 500000),
('CAMPAIGN_REWARD_RESOURCE_PENALTY_AGE_DIFFERENCE_03', 250000);
INSERT INTO aoe_parameter (parameter_key, parameter_value) VALUES
('CAMP_REWARD_AMOUNT_RATE', 1000000),
('MERGE_BONUS_PROBABILITY_GREAT', 100000),
('MERGE_BONUS_PROBABILITY_ULTIMATE', 10000),
('MERGE_COST_RATE', 1000000),
('MERGE_EXP_RATE', 1000000);
